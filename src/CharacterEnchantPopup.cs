/*
 * Prepares the enchant popup by giving each enchant cell a depth one above the popup's LowDepth,
 * refreshing every cell and showing the equipped character's stats; Refresh can be called again to
 * redraw the stats after a change.
 */
using UnityEngine;

public class CharacterEnchantPopup : PopupUI
{
    public CharacterEnchantCell[] m_cells;
    public StatusUI m_statusUI;

    public override void SetPopupInfo(PopupType popupType, PopupData popupData, System.Action okAction = null, System.Action cancelAction = null, System.Object param = null)
    {
        for (int i = 0; i < m_cells.Length; ++i )
        {
            m_cells[i].SetDepth(LowDepth + 1);
            m_cells[i].Show(m_cells[i].enchantType);
        }
        Refresh();
        base.SetPopupInfo(popupType, popupData, okAction, cancelAction, param);
    }

    public override void Refresh()
    {
        base.Refresh();

        if (m_statusUI)
        {
            m_statusUI.Show(SMUser.Instance.EquipCharacter);
        }
    }

    public void onClickInfo()
    {
        PopupUI.ShowPopup(PopupType.CharacterInfoPopup);
    }
}
