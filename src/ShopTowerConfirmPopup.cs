/*
 * Dialog for buying a tower pack: its data carries the ShopTowerCell the user opened, and the
 * dialog copies that cell's name, current count, price and reward icons. Changes on the counting
 * control are written back to the cell through SetCounting, and the buy button shows price times
 * count. onClick asks for confirmation with a gold-confirm popup; on OK it attempts
 * SMUser.PurchaseShop, which either plays a sound and closes, or opens a shop-induce popup whose
 * OK moves the open shop to the Gold tab and closes this dialog.
 */
using UnityEngine;
using System;

public class ShopTowerConfirmPopupData : PopupData
{
    /// <summary>
    /// Keeps a reference to the cell, so count changes made in the dialog show up on the cell as
    /// well.
    /// </summary>
    public ShopTowerConfirmPopupData(ShopTowerCell shoptowerCell)
    {
        this.shoptowerCell = shoptowerCell;
    }

    public ShopTowerCell shoptowerCell;
}

public class ShopTowerConfirmPopup : PopupUI
{
    public UILabel m_titleLabel;
    public CountingButtonUI m_countingUI;
    public dhUIButton m_button;
    [Header("Cell")]
    public UISprite[] m_cellSprites;
    public UILabel[] m_cellNames;

    /// <summary>
    /// Kept for onClick, which needs the cell's ShopData after setup.
    /// </summary>
    ShopTowerConfirmPopupData m_popupData;

    bool isPlayLoopSound = false;
    string m_loopSound = null;

    public override void SetPopupInfo(PopupType popupType, PopupData popupData, Action okAction = null, Action cancelAction = null, object param = null)
    {
        ShopTowerConfirmPopupData data = popupData as ShopTowerConfirmPopupData;
        m_popupData = data;

        // With no data or no cell, no labels, counter or reward cells are filled; only the base
        // setup runs.
        if (data && data.shoptowerCell)
        {
            if (m_titleLabel)
            {
                m_titleLabel.text = data.shoptowerCell.Data.name;
            }
            if (m_countingUI)
            {
                // Starts the dialog counter from the cell's own count.
                m_countingUI.Set(data.shoptowerCell.m_countingUI.Count, true);
                // Each change updates the cell and the price shown on the button; for example a
                // price of 300 with v of 3 shows "900".
                m_countingUI.OnChange = delegate (int v)
                {
                    data.shoptowerCell.SetCounting(v);
                    if (m_button)
                    {
                        m_button.SetValue(string.Format("{0}", data.shoptowerCell.Data.Price * v));
                    }
                };
                m_countingUI.OnPlayLoopSound = PlayLoopSound;
                m_countingUI.OnStopLoopSound = StopLoopSound;

                if (m_button)
                {
                    m_button.SetValue(string.Format("{0}", data.shoptowerCell.Data.Price * data.shoptowerCell.m_countingUI.Count));
                }
            }
            // The loop runs over rewardTypes but indexes RewardIds, m_cellSprites and m_cellNames
            // with the same i, so all of them must be at least as long as rewardTypes; rewards
            // with no material data leave their cell as it was.
            for (int i = 0; i < data.shoptowerCell.Data.rewardTypes.Length; i++)
            {
                MaterialData materialData = MaterialTable.GetData(data.shoptowerCell.Data.RewardIds[i]);
                if (materialData)
                {
                    Util.SetUISpriteFileName(m_cellSprites[i], materialData.ImageFileName);
                    m_cellNames[i].text = materialData.name;
                }
            }
        }

        base.SetPopupInfo(popupType, popupData, okAction, cancelAction, param);
    }

    /// <summary>
    /// Only one loop plays at a time; a second call while a loop plays is ignored.
    /// </summary>
    public void PlayLoopSound(string s)
    {
        if (!isPlayLoopSound)
        {
            m_loopSound = s;
            isPlayLoopSound = true;
            SoundManager.instance.PlaySound(SoundManager.SoundType.effect, m_loopSound, true);
        }
    }

    public void StopLoopSound()
    {
        if (isPlayLoopSound)
        {
            SoundManager.instance.StopSound(SoundManager.SoundType.effect, m_loopSound);
            isPlayLoopSound = false;
        }
    }

    public void onClick()
    {
        SoundManager.instance.PlayUISound(SoundManager.SoundType.effect, SoundManager.effectSoundName.btn_main.ToString(), false);

        if (m_popupData && m_countingUI)
        {
            // A count of zero or less does nothing.
            if (0 < m_countingUI.Count)
            {
                // Data and count are captured at click time, so the confirm callback uses these
                // values even if the counter changes afterwards.
                ShopData data = m_popupData.shoptowerCell.Data;
                int count = m_countingUI.Count;
                CommonConfirmGoldPopupData popupData = new CommonConfirmGoldPopupData(string.Format(LangPack.Get("PurchaseConfirmDesc"), data.name, count), LangPack.Get("Confirm"), count * data.Price, data.priceType);
                PopupUI.ShowPopup(PopupType.CommonConfirmGoldPopup, popupData, delegate ()
                {
                    if (SMUser.Instance.PurchaseShop(data, count))
                    {
                        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "get_gold", false);
                        HideUI();
                    }
                    else
                    {
                        ShopInducePopupData shopInducePopupData = new ShopInducePopupData("WARNING", LangPack.Get("LackGold"));
                        PopupUI.ShowPopup(PopupType.ShopInducePopup, shopInducePopupData, delegate ()
                        {
                            // The shop tab is switched only when SMUser holds an open shop popup;
                            // this dialog hides either way.
                            if (SMUser.Instance.ShopPopup)
                            {
                                SMUser.Instance.ShopPopup.SetTabMenu(ShopPopup.ShopTabMenu.Gold);
                            }
                            HideUI();
                        }, null);
                    }
                }, null);
            }
        }
    }
}
