/*
 * Plays the ending story. SetPopupInfo starts the prologue music when music is on, stores the
 * caller's finish callback and types out the ending text. Clicks close the popup only after the
 * typewriter reports that it is done. Closing runs a scene transition, hides the popup under it,
 * hides the transition and then calls the stored callback.
 */
using UnityEngine;
using System;

public class EndingPopupData : PopupData
{
    public Action finishedCllback;

    public EndingPopupData(Action finishedCllback)
    {
        this.finishedCllback = finishedCllback;
    }
}

public class EndingPopup : PopupUI
{
    public Typewriter m_typewriter;

    /// <summary>
    /// Set true by the typewriter's completion callback; until then, clicks do nothing.
    /// </summary>
    private bool valid = false;
    private Action finishedCallback;

    public override void SetPopupInfo(PopupType popupType, PopupData popupData, Action okAction = null, Action cancelAction = null, object param = null)
    {
        EndingPopupData data = popupData as EndingPopupData;
		if (PlayerPrefsManager.IsOnMusic()) {
			SoundManager.instance.PlayBgm (SoundManager.SoundType.bgm, "prologue_sword", 1.0f);
		}
        if (data)
        {
            finishedCallback = data.finishedCllback;
        }

        if (m_typewriter)
        {
            m_typewriter.Show(LangPack.Get("EndingDesc_1"), () => { valid = true; });
        }

        base.SetPopupInfo(popupType, popupData, okAction, cancelAction, param);
    }

    void close()
    {
        if (valid)
        {
            // The popup is hidden inside the transition's callback, so the swap happens while the
            // transition covers the screen.
            SceneTransitionManager.Instance.Show(() =>
            {
                HideUI();
                SceneTransitionManager.Instance.Hide(null);
                if (null != finishedCallback) finishedCallback();
            });
        }
    }

    public void onClick()
    {
        close();
    }
}
