/*
 * Shows what raising a weapon's enchant level by one costs, and runs the attempt. SetPopupInfo
 * stores the popup data and calls Refresh. Refresh hides every pooled material cell, shows a cell
 * for each material or item the next level needs, and fills the price, rate and ticket labels from
 * the enchant table row for Enchant + 1. onClick asks the weapon to enchant and blocks further
 * clicks through m_validEnchant. A Success, Destroy or in-between result plays a ready animation,
 * and its completion callback unblocks clicks, plays the outcome effect and refreshes this popup
 * and the owning layer. A lack of materials or gold opens a shop prompt instead, which unblocks
 * clicks when destroyed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WeaponEnchantPopup : PopupUI
{
    public GameObject m_layer;
    public WeaponInfoUI m_weaponInfoUI;

    public UIGrid m_gird;
    public GameObject m_listItemObject;

    public UILabel m_buttonLabel;

    public Spine.Unity.SkeletonAnimation m_effectSpine;
    public Spine.Unity.SkeletonAnimation m_readyEffectSpine;
    public Spine.Unity.SkeletonAnimation m_failSpine;

    public UILabel m_rateLabel;
    public UILabel m_priceLabel;

    [Header("Enchant Ticket")]
    public Spine.Unity.SkeletonAnimation m_enchantTicketBGSpine;
    public UISprite m_enchantTicketCheckBoxSprite;
    public UILabel m_enchantTicketPriceLabel;

    /// <summary>
    /// Ticket choice. When true, the shown rate is 100 and onEnchant receives 1 and the ticket
    /// price. Refresh turns it off whenever Cash falls below the ticket price.
    /// </summary>
    private bool m_isEnchantTicket = false;

    /// <summary>
    /// Pool of instantiated cells. Cells are hidden and reused rather than destroyed, so the grid
    /// only grows when more cells are needed at once than exist.
    /// </summary>
    List<MaterialCell> m_cells = new List<MaterialCell>();

    WeaponEnchantPopupData m_popupData;

    /// <summary>
    /// Click guard. onClick sets it false when an attempt starts. Only the ready-animation callback
    /// or a destroyed shop or shop-prompt popup sets it back to true, so clicks during the
    /// animation do nothing.
    /// </summary>
    bool m_validEnchant = true;

    public override void SetPopupInfo(PopupType popupType, PopupData popupData, Action okAction = null, Action cancelAction = null, object param = null)
    {
        WeaponEnchantPopupData data = popupData as WeaponEnchantPopupData;
        m_popupData = data;

        Refresh();

        // All four spine effects are given the same depth, one above this popup's LowDepth.
        Util.SetSpineDepth(m_effectSpine, LowDepth + 1);
        Util.SetSpineDepth(m_readyEffectSpine, LowDepth + 1);
        Util.SetSpineDepth(m_failSpine, LowDepth + 1);
        Util.SetSpineDepth(m_enchantTicketBGSpine, LowDepth + 1);

        base.SetPopupInfo(popupType, popupData, okAction, cancelAction, param);
    }

    public override void Refresh()
    {
        base.Refresh();

        // Hiding every cell first lets getCacheMaterialCell reuse the cells from the previous
        // level instead of adding new ones.
        clearCells();

        if (m_popupData)
        {
            if (m_weaponInfoUI)
            {
                m_weaponInfoUI.Show(m_popupData.weapon);
            }

            // At max enchant only the button text changes. The costs below are still looked up for
            // Enchant + 1.
            if (m_popupData.weapon.isMaxEnchant && m_buttonLabel)
            {
                m_buttonLabel.text = "MAX";
            }

            // The slot number is 1-based. For example, a weapon at Enchant 2 with i = 0 asks the
            // table for slot 1, level 3, using EnchantMaterialCounts[0] as the base. A count of 0
            // or less shows no cell.
            for (int i = 0; i < m_popupData.weapon.WeaponData.EnchantMaterialIDs.Length; ++i)
            {
                MaterialData data = MaterialTable.GetData(m_popupData.weapon.WeaponData.EnchantMaterialIDs[i]);

                if (data)
                {
                    int count = WeaponEnchantTable.GetMaterialCount((i + 1), m_popupData.weapon.Enchant + 1, m_popupData.weapon.WeaponData.EnchantMaterialCounts[i]);
                    if (0 < count)
                    {
                        MaterialCell cell = getCacheMaterialCell();
                        if (cell)
                        {
                            cell.Show(data, count);
                        }
                    }
                }
            }

            // Same as the material loop, but over enchant items, with EnchantItemValues as the
            // base for each slot.
            for (int i = 0; i < m_popupData.weapon.WeaponData.EnchantItemIDs.Length; ++i)
            {
                ItemData data = ItemTable.GetData(m_popupData.weapon.WeaponData.EnchantItemIDs[i]);

                if (data)
                {
                    int count = WeaponEnchantTable.GetItemCount((i + 1), m_popupData.weapon.Enchant + 1, m_popupData.weapon.WeaponData.EnchantItemValues[i]);
                    if (0 < count)
                    {
                        MaterialCell cell = getCacheMaterialCell();
                        if (cell)
                        {
                            cell.Show(data, count);
                        }
                    }
                }
            }

            // Row for the next level. When there is none, the price and ticket labels keep their
            // old text and the rate label is hidden below.
            WeaponEnchantData enchantData = WeaponEnchantTable.GetData(m_popupData.weapon.Enchant + 1);

            if (enchantData)
            {
                // Unchecks the ticket when cash can no longer pay for it, before the rate is
                // written, so the next onClick will not request a paid ticket.
                if(Wealth.Instance.Cash < enchantData.EnchantTicketPrice)
                {
                    m_isEnchantTicket = false;
                    updateEnchantTicketCheckBox();
                }

                if (m_priceLabel)
                {
                    m_priceLabel.text = string.Format("{0}", enchantData.GetEnchantPrice(m_popupData.weapon.WeaponData.EnchantPrice));
                }

                if (m_rateLabel)
                {
                    // The rate is shown as a percentage. With a ticket it is 100. Otherwise it is
                    // level rate × weapon rate × 100, so 0.5 × 0.8 gives 40.
                    m_rateLabel.text = string.Format(LangPack.Get("WeaponEnchantRateDesc"), m_isEnchantTicket ? 100 : (enchantData.EnchantRate * m_popupData.weapon.WeaponData.EnchantRate) * 100);
                }

                if (m_enchantTicketPriceLabel)
                {
                    m_enchantTicketPriceLabel.text = string.Format("{0}",enchantData.EnchantTicketPrice);
                }
            }

            if (m_rateLabel)
            {
                // Uses the data object's bool conversion: the rate label is visible only when a
                // next-level row exists.
                m_rateLabel.cachedGameObject.SetActive(enchantData);
            }
            if(m_gird)
            {
                // Lays the grid out again after cells were hidden and shown.
                m_gird.Reposition();
            }
        }

    }

    /// <summary>
    /// Instantiates a new cell under the grid and adds it to the pool. The two format strings
    /// differ only in the colour of the first number, used for normal and lacking amounts. Returns
    /// null when the prefab or grid is unassigned or the prefab has no MaterialCell; callers then
    /// skip that entry.
    /// </summary>
    MaterialCell createMaterialCell()
    {
        if(m_listItemObject && m_gird)
        {
            GameObject obj = Instantiate(m_listItemObject) as GameObject;
            MaterialCell cell = obj.GetComponent<MaterialCell>();
            if (cell)
            {
                // Setting the parent keeps the world scale, so the local scale is reset to one
                // afterwards.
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
    /// Returns the first hidden cell in pool order, and creates a new cell only when none is
    /// hidden.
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

    void clearCells()
    {
        for (int i = 0; i < m_cells.Count; ++i)
        {
            m_cells[i].Hide();
        }
    }

    public void finishedTweenWidth()
    {
        // A zero-delay Invoke runs showLayer through Unity's scheduler rather than inside this
        // call.
        Invoke("showLayer", 0.0f);
    }

    void showLayer()
    {
        if (m_layer)
        {
            m_layer.SetActive(true);
        }
    }

    void showEffect()
    {
        if (m_effectSpine)
        {
            m_effectSpine.gameObject.SetActive(true);
            m_effectSpine.Initialize(true);
            m_effectSpine.state.SetAnimation(0, "sword", false);
        }
    }

    void showFailEffect()
    {
        if (m_failSpine)
        {
            m_failSpine.gameObject.SetActive(true);
            m_failSpine.Initialize(true);
            m_failSpine.state.SetAnimation(0, "animation", false);
        }
    }

    /// <summary>
    /// The sound plays at once. finishedCallback runs when the ready animation's track completes.
    /// </summary>
    void showReadyEffect(Action finishedCallback)
    {
        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, SoundManager.effectSoundName.making_ready.ToString());

        if (m_readyEffectSpine)
        {
            m_readyEffectSpine.gameObject.SetActive(true);
            m_readyEffectSpine.Initialize(true);

            // The handler is attached before SetAnimation so that the completion of this run
            // reaches it.
            m_readyEffectSpine.state.Complete += delegate (Spine.TrackEntry trackEntry)
            {
                Debug.Log("Finished Ready Spine");
                if (finishedCallback != null)
                {
                    finishedCallback();
                }
            };

            m_readyEffectSpine.state.SetAnimation(0, "animation", false);
        }
    }

    void updateEnchantTicketCheckBox()
    {
        if(m_enchantTicketCheckBoxSprite)
        {
            m_enchantTicketCheckBoxSprite.spriteName = m_isEnchantTicket ? "checkbox_on" : "checkbox_off";
        }
    }

    public void onClick()
    {
        Debug.Log("onClick");


        if(m_validEnchant && m_popupData && m_popupData.weapon)
        {
            // Used here only for the ticket price. When the row is missing, a price of 0 is
            // passed.
            WeaponEnchantData enchantData = WeaponEnchantTable.GetData(m_popupData.weapon.Enchant + 1);
            m_validEnchant = false;
            // The first argument is 1 with a ticket and 0 without. The second is the ticket price,
            // or 0.
            WeaponEnchantResult result = m_popupData.weapon.onEnchant(m_isEnchantTicket ? 1 : 0, (m_isEnchantTicket && enchantData) ? enchantData.EnchantTicketPrice : 0);

            // Relies on the enum order. Results from Success to Destroy play the animation;
            // LackMaterial and LackWealth are handled below.
            if (result >= WeaponEnchantResult.Success && result <= WeaponEnchantResult.Destroy)
            {
                if(result == WeaponEnchantResult.Success)
                {
                    // The collection check runs immediately on success, before the animation
                    // finishes.
                    DH_Singleton<CollectManager>.Instance.CheckWeapon(m_popupData.weapon);
                }

                // Everything inside runs only after the ready animation completes, using the
                // captured result.
                showReadyEffect(delegate () {
                    m_validEnchant = true;

                    if (result == WeaponEnchantResult.Success)
                    {
                        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, SoundManager.effectSoundName.use_item.ToString());
                        showEffect();

                        clearCells();
                        Refresh();
                        if (m_popupData && m_popupData.layer)
                        {
                            m_popupData.layer.Refresh();
                        }
                    }
                    else if (result == WeaponEnchantResult.Destroy)
                    {
                        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "die");
                        
                        // An indestructible weapon survives a Destroy result, and the popup just
                        // refreshes like a normal outcome.
                        if (m_popupData.weapon.WeaponData.Indestructible)
                        {
                            clearCells();
                            Refresh();
                            if (m_popupData && m_popupData.layer)
                            {
                                m_popupData.layer.Refresh();
                            }
                        }
                        else
                        {
                            // The weapon leaves the inventory and the reference is cleared before
                            // hiding. The layer is then told to select its first weapon and
                            // rebuild its scroll view.
                            DH_Singleton<InventoryManager>.Instance.DestroyWeapon(m_popupData.weapon);
                            m_popupData.weapon = null;

                            HideUI();

                            CommonMessagePopupData data = new CommonMessagePopupData("DESTROYED", LangPack.Get("EnchantFail"));

                            PopupUI.ShowPopup(PopupType.CommonMessagePopup, data);

                            if (m_popupData && m_popupData.layer)
                            {
                                m_popupData.layer.RefreshSelectFirstWeapon();
                                m_popupData.layer.RefreshScrollView();
                            }
                        }
                    }
                    else
                    {
                        // Any other result between Success and Destroy shows the fail effect and
                        // refreshes the costs.
                        showFailEffect();

                        clearCells();
                        Refresh();
                        if (m_popupData && m_popupData.layer)
                        {
                            m_popupData.layer.Refresh();
                        }
                    }
                });
            }
            else if (result == WeaponEnchantResult.LackMaterial)
            {
                // The prompt's OK action opens the shop on the Dia tab. When the shop is
                // destroyed, costs are refreshed and clicks are unblocked.
                SoundManager.instance.PlaySound(SoundManager.SoundType.effect, SoundManager.effectSoundName.btn_fail.ToString());

                ShopInducePopupData popupData = new ShopInducePopupData("WARNING", LangPack.Get("LackMaterial"));

                PopupUI popup = PopupUI.ShowPopup(PopupType.ShopInducePopup, popupData, delegate () {
                    ShopPopupData data = new ShopPopupData(ShopPopup.ShopTabMenu.Dia);
                    PopupUI shopPopup = SMUser.Instance.ShowShopPopup(data);

                    shopPopup.onDestoryCallback = delegate () {
                        Refresh();
                        m_validEnchant = true;
                        SMUser.Instance.DestoryShopPopup();
                    };
                });

                // Closing the prompt also unblocks clicks, so both paths out of it end the lock.
                popup.onDestoryCallback = delegate () {
                    m_validEnchant = true;
                };
            }
            else if(result == WeaponEnchantResult.LackWealth)
            {
                // Same flow as LackMaterial, but the shop opens on the Gold tab.
                SoundManager.instance.PlaySound(SoundManager.SoundType.effect, SoundManager.effectSoundName.btn_fail.ToString());

                ShopInducePopupData popupData = new ShopInducePopupData("WARNING", LangPack.Get("LackGold"));

                PopupUI popup = PopupUI.ShowPopup(PopupType.ShopInducePopup, popupData, delegate () {
                    ShopPopupData data = new ShopPopupData(ShopPopup.ShopTabMenu.Gold);
                    PopupUI shopPopup = SMUser.Instance.ShowShopPopup(data);

                    shopPopup.onDestoryCallback = delegate () {
                        Refresh();
                        m_validEnchant = true;
                        SMUser.Instance.DestoryShopPopup();
                    };
                });

                popup.onDestoryCallback = delegate () {
                    m_validEnchant = true;
                };
            }
        }
    }

    /// <summary>
    /// Toggles the ticket only when cash covers its price. Refresh then updates the rate label.
    /// Without enough cash, a shop prompt opens on the Dia tab and the toggle is left unchanged.
    /// </summary>
    public void onClickEnchantTicket()
    {
        SoundManager.instance.PlayUISound(SoundManager.SoundType.effect, SoundManager.effectSoundName.btn_main.ToString());

        if (m_popupData && m_popupData.weapon)
        {
            WeaponEnchantData enchantData = WeaponEnchantTable.GetData(m_popupData.weapon.Enchant + 1);

            if(enchantData)
            {
                if(Wealth.Instance.Cash >= enchantData.EnchantTicketPrice)
                {
                    m_isEnchantTicket = !m_isEnchantTicket;
                    updateEnchantTicketCheckBox();

                    Refresh();
                }
                else
                {
                    SoundManager.instance.PlaySound(SoundManager.SoundType.effect, SoundManager.effectSoundName.btn_fail.ToString());

                    ShopInducePopupData popupData = new ShopInducePopupData("WARNING", LangPack.Get("LackDia"));

                    PopupUI.ShowPopup(PopupType.ShopInducePopup, popupData, delegate () {
                        ShopPopupData data = new ShopPopupData(ShopPopup.ShopTabMenu.Dia);
                        PopupUI shopPopup = SMUser.Instance.ShowShopPopup(data);

                        shopPopup.onDestoryCallback = delegate () {
                            Refresh();
                            SMUser.Instance.DestoryShopPopup();
                        };
                    });
                }
            }

        }
    }

    /// <summary>
    /// Opens the help popup with the localized "Help_2" text.
    /// </summary>
    public void onClickHelp()
    {
        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, SoundManager.effectSoundName.btn_main.ToString());

        HelpPopupData data = new HelpPopupData(LangPack.Get("Help_2"));

        PopupUI.ShowPopup(PopupType.HelpPopup, data);
    }
}
