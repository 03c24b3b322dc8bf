/*
 * Shows the equipped character's stats, DPS and Spine model in a popup whose inner layer appears
 * only after the opening width tween ends. SetPopupInfo fills the stats and DPS label and sets the
 * Spine depth up front. finishedTweenWidth, the tween's callback, then schedules showLayer, which
 * activates the layer and starts the character view in its idle animation.
 */
using UnityEngine;

public class CharacterInfoPopup : PopupUI
{
    public GameObject m_layer;
    public StatusUI m_statusUI;
    public Spine.Unity.SkeletonAnimation m_spine;
    public CharacterUI m_characterUI;
    public UILabel m_dpsLabel;

    public override void SetPopupInfo(PopupType popupType, PopupData popupData, System.Action okAction = null, System.Action cancelAction = null, System.Object param = null)
    {
        if (m_statusUI)
        {
            m_statusUI.Show(SMUser.Instance.EquipCharacter);
        }

        if (m_dpsLabel)
        {
            m_dpsLabel.text = string.Format("{0}", SMUser.Instance.EquipCharacter.DPS);
        }

        // Sets the Spine model's depth one above the popup's LowDepth, the same offset the other
        // popups use for their Spine content.
        Util.SetSpineDepth(m_spine, LowDepth + 1);

        base.SetPopupInfo(popupType, popupData, okAction, cancelAction, param);
    }

    public void finishedTweenWidth()
    {
        // A zero-delay Invoke defers showLayer instead of running it inside the tween's callback.
        Invoke("showLayer", 0f);
    }

    private void showLayer()
    {
        if (m_layer)
        {
            m_layer.SetActive(true);
        }

        if (m_characterUI)
        {
            m_characterUI.Show(SMUser.Instance.EquipCharacter);
            m_characterUI.IdleAnimation();
        }
    }

    public void onClickBuffList()
    {
        Debug.Log("onClickBuffList");
        SoundManager.instance.PlaySound(SoundManager.SoundType.effect,SoundManager.effectSoundName.btn_main.ToString(),false);
        PopupUI.ShowPopup(PopupType.BuffListPopup);
    }
}
