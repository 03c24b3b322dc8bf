/*
 * Shows the crafting cost of one weapon recipe and crafts it on request. SetPopupInfo takes the
 * WeaponData from the popup data and shows it. It then fills a grid from the recipe row for that
 * weapon's RecipeID: a gold-cost cell first, then one cell per recipe material. Cells come from a
 * pool that reuses hidden cells before instantiating new ones. onClickMakeWeapon asks the
 * inventory manager to make the weapon. A returned weapon closes this popup and opens the result
 * popup; null opens a prompt leading to the shop.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Carries the weapon data to craft into SetPopupInfo.
/// </summary>
public class WeaponFactoryPopupData : PopupData
{
    public WeaponData weaponData;

    public WeaponFactoryPopupData(WeaponData data)
    {
        weaponData = data;
    }
}


public class WeaponFactoryPopup : PopupUI
{
    public GameObject m_layer;
    public WeaponInfoUI m_weaponInfoUI;

    public UIGrid m_gird;
    public GameObject m_listItemObject;

    public UILabel m_priceLabel;
    public UIPanel m_panel;

    public Spine.Unity.SkeletonAnimation m_effectSpine;

    private WeaponData m_selectData;

    List<MaterialCell> m_cells = new List<MaterialCell>();

    public override void SetPopupInfo(PopupType popupType, PopupData popupData, Action okAction = null, Action cancelAction = null, object param = null)
    {
        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, SoundManager.effectSoundName.prologue_start.ToString());

        // Without WeaponFactoryPopupData, no weapon is selected and onClickMakeWeapon does
        // nothing.
        WeaponFactoryPopupData data = popupData as WeaponFactoryPopupData;
        if (data)
        {
            m_selectData = data.weaponData;

            if (m_weaponInfoUI)
            {
                m_weaponInfoUI.Show(data.weaponData);
            }

            if (m_selectData)
            {
                ShowMaterials(RecipeTable.GetData(m_selectData.RecipeID));
            }
        }

        // The effect sits at LowDepth + 1 and the panel one step higher, set both as NGUI depth
        // and as sorting order.
        Util.SetSpineDepth(m_effectSpine, LowDepth + 1);

        if (m_panel)
        {
            m_panel.depth = LowDepth + 2;
            m_panel.sortingOrder = LowDepth + 2;
        }

        base.SetPopupInfo(popupType, popupData, okAction, cancelAction, param);
    }

    public void finishedTweenWidth()
    {
        Invoke("showLayer", 0.0f);
    }

    void showLayer()
    {
        if (m_layer)
        {
            m_layer.SetActive(true);
        }
    }

    /// <summary>
    /// Shows the gold price first. Its second argument is true when gold falls short, e.g.
    /// PriceGold 500 with Gold 300. Each material uses MaterialValues at the same index as
    /// MaterialIDs, so both arrays are read in parallel.
    /// </summary>
    public void ShowMaterials(RecipeData data)
    {
        if (data)
        {
            MaterialCell cell = getCacheMaterialCell();

            if (cell)
            {
                cell.Show(data.PriceGold, data.PriceGold > Wealth.Instance.Gold);
            }

            if (data.MaterialIDs != null)
            {
                for (int i = 0; i < data.MaterialIDs.Length; ++i)
                {
                    MaterialCell materialCell = getCacheMaterialCell();

                    if (materialCell)
                    {
                        MaterialData materialData = MaterialTable.GetData(data.MaterialIDs[i]);
                        materialCell.Show(materialData, data.MaterialValues[i]);
                    }
                }
            }


            if (m_gird)
            {
                m_gird.Reposition();
            }
        }

    }

    /// <summary>
    /// Instantiates a cell under the grid with the normal and lack format strings and adds it to
    /// the pool. Returns null when the prefab or grid is unassigned.
    /// </summary>
    MaterialCell createMaterialCell()
    {
        if (m_listItemObject && m_gird)
        {
            GameObject obj = Instantiate(m_listItemObject) as GameObject;
            MaterialCell cell = obj.GetComponent<MaterialCell>();
            if (cell)
            {
                cell.cacheTransform.parent = m_gird.transform;
                cell.cacheTransform.localScale = Vector3.one;

                cell.SetNormalString("[0452e8]{0}[-][000000] / {1}[-]");
                cell.SetLackString("[ff0000]{0}[-][000000] / {1}[-]");

                m_cells.Add(cell);

                return cell;
            }
        }

        return null;
    }

    /// <summary>
    /// Returns the first hidden pooled cell, or creates one when none is hidden.
    /// </summary>
    MaterialCell getCacheMaterialCell()
    {
        for (int i = 0; i < m_cells.Count; ++i)
        {
            if (m_cells[i].status == MaterialCell.Status.Hide)
            {
                return m_cells[i];
            }
        }

        return createMaterialCell();
    }


    /// <summary>
    /// MakeWeapon returning null is treated as a lack of materials.
    /// </summary>
    public void onClickMakeWeapon()
    {
        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, SoundManager.effectSoundName.btn_main.ToString());

        if (m_selectData)
        {
            Weapon weapon = DH_Singleton<InventoryManager>.Instance.MakeWeapon(m_selectData);

            if (weapon)
            {
                HideUI();

                MakeWeaponResultPopupData popupData = new MakeWeaponResultPopupData(weapon);

                PopupUI.ShowPopup(PopupType.MakeWeaponResultPopup, popupData);

            }
            else
            {
                Debug.Log("Lack Materials");

                SoundManager.instance.PlaySound(SoundManager.SoundType.effect, SoundManager.effectSoundName.btn_fail.ToString());

                ShopInducePopupData popupData = new ShopInducePopupData("WARNING", LangPack.Get("LackMaterial"));

                PopupUI.ShowPopup(PopupType.ShopInducePopup, popupData, delegate () {
                    ShopPopupData data = new ShopPopupData(ShopPopup.ShopTabMenu.Dia);
                    PopupUI shopPopup = SMUser.Instance.ShowShopPopup(data);

                    // Refreshes this popup after the shop closes, then lets the user object
                    // destroy the shop popup.
                    shopPopup.onDestoryCallback = delegate () {
                        Refresh();
                        SMUser.Instance.DestoryShopPopup();
                    };
                });
            }
        }
    }
}
