/*
 * Fills a scroll grid with one text row per active buff before the popup opens. For every entry in
 * the collection manager's data, it adds a collect-buff row when the entry's value is truthy, and
 * a second row when that value reports max enchant. It then adds one row per skill of the weapon
 * equipped on the current character. Each row is a fresh copy of the grid's template item made by
 * createBuffListCell. The grid is repositioned only after all rows exist, so layout runs once over
 * the full set.
 */
using UnityEngine;

public class BuffListPopup : PopupUI
{
    public ScrollViewGrid m_grid;

    public override void SetPopupInfo(PopupType popupType, PopupData popupData, System.Action okAction = null, System.Action cancelAction = null, System.Object param = null)
    {
        foreach (var i in CollectManager.Instance.Data)
        {
            if (i.Value)
            {
                var collect_buff_desc = createBuffListCell();
                if (collect_buff_desc)
                {
                    // The localized format gets the collection's name as {0} and the weapon's
                    // collect-buff description as {1}.
                    collect_buff_desc.Show(string.Format(LangPack.Get("BuffListCellCollect"), i.Value.Data.name, i.Value.WeaponData.GetCollectBuffDesc()));
                }
            }

            if (i.Value.isMaxEnchant)
            {
                var max_enchant_buff_desc = createBuffListCell();
                if (max_enchant_buff_desc)
                {
                    max_enchant_buff_desc.Show(string.Format(LangPack.Get("BuffListCell20Enchant"), i.Value.Data.name, i.Value.WeaponData.Get20EnchantBuffDesc()));
                }
            }
        }

        // The skill block runs only when a character is equipped, that character has a weapon and
        // the weapon has at least one skill; with zero skills no rows are added.
        if (SMUser.Instance.EquipCharacter && SMUser.Instance.EquipCharacter.equipWeapon && 0 < SMUser.Instance.EquipCharacter.equipWeapon.Skills.Count)
        {
            for (int i = 0; i < SMUser.Instance.EquipCharacter.equipWeapon.Skills.Count; ++i)
            {
                var skillDesc = createBuffListCell();
                if (skillDesc)
                {
                    // The description is wrapped in an NGUI color tag, and [-] closes that color
                    // so it does not spill into later text.
                    string format = "{0} - [00b5feff] {1}[-]";
                    skillDesc.Show(string.Format(format,SMUser.Instance.EquipCharacter.equipWeapon.Data.name,SMUser.Instance.EquipCharacter.equipWeapon.GetSkillDesc(i)));
                }
            }
        }

        if (m_grid)
        {
            m_grid.reposition();
        }

        base.SetPopupInfo(popupType, popupData, okAction, cancelAction, param);
    }

    /// <summary>
    /// Returns null when the grid or its template item is missing or the copy lacks a BuffListCell
    /// component; the callers check the result before Show, so such rows are skipped.
    /// </summary>
    private BuffListCell createBuffListCell()
    {
        if (m_grid && m_grid.scrollViewItem)
        {
            GameObject buffList = GameObject.Instantiate(m_grid.scrollViewItem);
            BuffListCell buffListCell = buffList.GetComponent<BuffListCell>();
            if (buffListCell)
            {
                // Parenting under the grid's transform is what lets the grid lay the row out;
                // scale is reset to one after reparenting.
                buffListCell.cacheTransform.parent = m_grid.cacheTransform;
                buffListCell.cacheTransform.localScale = Vector3.one;
                return buffListCell;
            }
        }

        return null;
    }
}
