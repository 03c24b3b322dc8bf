/*
 * Hosts a tabbed shop in which a toggle button group picks one of several layers, showing the
 * layer at the chosen index and hiding the rest. SetPopupInfo wires the toggle callbacks, picks
 * the first tab from ShopPopupData or falls back to Item, loads every layer, shows the first tab's
 * layer, and shows the restore button only on iPhone. One looping effect sound is tracked at a
 * time so it can be stopped when the popup is destroyed. Restore asks the purchase client to
 * restore purchases and, on success, has SMUser re-check and every layer redraw its cells.
 */
using UnityEngine;
using System;

public class ShopPopup : PopupUI
{
    /// <summary>
    /// Values are cast to int and used as both the toggle index and the m_layers index, so the
    /// order here must match the order of the layers and buttons.
    /// </summary>
    public enum ShopTabMenu
    {
        Item,
        Tower,
        Gold,
        Dia,
        Package,
        None
    }

    public dhToggleButtonsB m_toggleButtons;
    public ShopLayerUI[] m_layers;
    public GameObject m_restoreObject;

    bool isPlayLoopSound = false;
    string m_loopSound = null;

    public override void SetPopupInfo(PopupType popupType, PopupData popupData, Action okAction = null, Action cancelAction = null, object param = null)
    {
        ShopPopupData shopPopupData = popupData as ShopPopupData;
        if (m_toggleButtons)
        {
            // Wired before SetTabMenu runs below, because SetTabMenu calls OnChange directly to
            // switch layers.
            m_toggleButtons.OnChange = delegate (int index)
            {
                for (int i = 0; i < m_layers.Length; i++)
                {
                    if (i == index)
                    {
                        m_layers[i].Show(LowDepth + 1);
                    }
                    else
                    {
                        m_layers[i].Hide();
                    }
                }
            };

            m_toggleButtons.OnClick = delegate ()
            {
                SoundManager.instance.PlaySound(SoundManager.SoundType.effect, SoundManager.effectSoundName.btn_main.ToString(), false);
            };
        }

        // Starts at 0, which is the Item tab, matching the fallback selection when no
        // ShopPopupData is given.
        int tempIndex = 0;
        if (shopPopupData)
        {
            SetTabMenu(shopPopupData.TabMenu);
            tempIndex = (int)shopPopupData.TabMenu;
        }
        else if (m_toggleButtons)
        {
            m_toggleButtons.SetSelectIndex((int)ShopTabMenu.Item);
        }

        // Every layer is loaded, but only the starting tab's layer is shown.
        for (int i = 0; i < m_layers.Length; i++)
        {
            m_layers[i].Load(this, LowDepth + 1);
            if (i == tempIndex)
            {
                m_layers[i].Show(LowDepth + 1);
            }
        }

        if (m_restoreObject)
        {
            m_restoreObject.SetActive(Application.platform == RuntimePlatform.IPhonePlayer);
        }

        base.SetPopupInfo(popupType, popupData, okAction, cancelAction, param);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        StopLoopSound();
    }

    /// <summary>
    /// Sets the toggle selection and then invokes OnChange itself, so the matching layer is shown
    /// even when a caller switches tabs from outside.
    /// </summary>
    public void SetTabMenu(ShopTabMenu tab)
    {
        if (m_toggleButtons)
        {
            m_toggleButtons.SetSelectIndex((int)tab);
            if (m_toggleButtons.OnChange != null)
            {
                m_toggleButtons.OnChange((int)tab);
            }
        }
    }

    /// <summary>
    /// Only one loop plays at a time; a call while a loop is playing is ignored rather than
    /// switching sounds.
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

    public void onClickRestore()
    {
        Debug.Log("OnRestoreFinished");
        BillingManager.ResetCallback();
        UM_InAppPurchaseManager.Client.OnRestoreFinished += OnRestoreFinished;
        UM_InAppPurchaseManager.Client.RestorePurchases();
    }

    /// <summary>
    /// On failure only a log line is written and nothing on screen changes.
    /// </summary>
    void OnRestoreFinished(UM_BaseResult result)
    {
        if (result.IsSucceeded)
        {
            Debug.Log("Restore Fnished Successfully");
            SMUser.Instance.CheckRestore();
            for (int i = 0; i < m_layers.Length; i++)
            {
                m_layers[i].RefreshAllCells();
            }
        }
        else
        {
            Debug.Log("Restore Fnished with error");
        }
    }
}
