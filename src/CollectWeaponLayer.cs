/*
 * Weapon collection screen: each list row shows up to DEFAULT_COL weapons from the weapon table.
 * Selecting a cell shows the owned weapon's info if the player has that weapon, and the table data
 * otherwise.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;


public class CollectWeaponLayer : CollectLayer
{
    public WeaponInfoUI m_weaponInfoUI;

    public GameObject m_propertyObject;
    public UILabel m_contingLabel;
    public GameObject m_completeObject;

    WeaponData m_selectWeaponData = null;

    /// <summary>
    /// Row index maps to table entries index*DEFAULT_COL onward; with DEFAULT_COL at 7, row 2
    /// covers entries 14 to 20, and the last row takes only the entries that exist.
    /// </summary>
    public override void OnUpdateItem(int index, GameObject go)
    {
        List<WeaponData> li = new List<WeaponData>();
        for (int i = index * CollectLayer.DEFAULT_COL; i < index * CollectLayer.DEFAULT_COL + CollectLayer.DEFAULT_COL; i++)
        {
            if (i < WeaponTable.Datas.Count)
            {
                li.Add(WeaponTable.Datas[i]);
            }
        }

        CollectWeaponRowCell cell = go.GetComponent<CollectWeaponRowCell>();
        if (cell != null)
        {
            cell.Show(li, this);
        }

        // Selects the first weapon once, the first time row 0 is filled.
        if (index == 0 && init == false)
        {
            init = true;
            Select(cell.GetCell(0));
        }
    }

    CollectWeaponCell m_selectCell = null;

    [HideInInspector]
    public WeaponData SelectWeaponData
    {
        get
        {
            return m_selectWeaponData;
        }
    }

    /// <summary>
    /// Unselects the previous cell and then shows the new one. The property panel shows only for an
    /// owned weapon, and the complete mark only when that weapon is fully enchanted. A null cell
    /// leaves nothing selected but keeps the last weapon data.
    /// </summary>
    public void Select(CollectWeaponCell cell)
    {
        if(m_selectCell)
        {
            m_selectCell.Unselect();
        }
        m_selectCell = cell;

        if (cell)
        {
            m_selectWeaponData = cell.WeaponData;
            cell.Select();
            Weapon weapon = DH_Singleton<CollectManager>.Instance.GetWeapon(cell.WeaponData.id);
            
            if (m_weaponInfoUI)
            {
                if (weapon)
                {
                    m_weaponInfoUI.Show(weapon);
                }
                else
                {
                    m_weaponInfoUI.Show(cell.WeaponData);
                }
            }

            if (m_propertyObject)
            {
                m_propertyObject.SetActive(weapon);
            }

            if (m_completeObject)
            {
                m_completeObject.SetActive(weapon && weapon.isMaxEnchant);
            }
        }
    }

    public override int OnGetItemCount()
    {
        return (WeaponTable.Datas.Count + CollectLayer.DEFAULT_COL - 1) / CollectLayer.DEFAULT_COL;
    }

    public override void Show()
    {
        base.Show();
        if (m_contingLabel)
        {
            // Shows the count of collected weapons against the total in the weapon table.
            m_contingLabel.text = string.Format(LangPack.Get("WeaponCollectCompleteness"), DH_Singleton<CollectManager>.Instance.Data.Count, WeaponTable.Datas.Count);
        }
    }
}
