/*
 * Toggles a dropdown between open and closed on each click: opening plays the content tween
 * forward, closing plays it in reverse, and an optional arrow is flipped each time.
 */
using UnityEngine;

public class dhUIDropDownMenuB : MonoBehaviour
{
    public enum Status
    {
        Open,
        Close      
    }

    public TweenPosition m_contentTweenPosition;

    public Transform m_arrowTrans;
    /// <summary>
    /// Starts closed, so the first click opens the dropdown.
    /// </summary>
    Status status= Status.Close;

    public void onClick()
    {
        // The click sound plays even when no tween is assigned and the state does not change.
        SoundManager.instance.PlayUISound(SoundManager.SoundType.effect, SoundManager.effectSoundName.btn_main.ToString(), false);

        if (m_contentTweenPosition) {
            if (status==Status.Close) {
                status = Status.Open;
                m_contentTweenPosition.PlayForward();
                if (m_arrowTrans)
                    m_arrowTrans.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
            } else {
                status = Status.Close;
                m_contentTweenPosition.PlayReverse();
                if (m_arrowTrans)
                    m_arrowTrans.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));

            }
        }
    }

}
