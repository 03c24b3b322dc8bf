/*
 * Shows the end-of-tower-run result: win or lose art, title, effect animation, sound, and the
 * boxes and rewards earned, with next, retry, continue and double-reward buttons. SetPopupInfo
 * reads a TowerResultPopupData, sets draw depths, toggles the buttons for win or lose, and then
 * fills the reward labels through setReward. The data object is kept in m_popupData, so the button
 * handlers can later run its callbacks. Continue and double reward first play a rewarded video ad,
 * and act only on its success flag.
 */
using LORDELIX;
using LORDELIX.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TowerResultPopup : PopupUI
{
    public GameObject m_layer;
    public Spine.Unity.SkeletonAnimation m_effectSpine;
    public Spine.Unity.SkeletonAnimation m_catSpine;
    public Spine.Unity.SkeletonAnimation[] m_boxSpines;
    public UIPanel m_panel;
    public UIPanel m_bgPanel;
    public UISprite m_titleSprite;
    public UILabel m_blueBoxValueLabel;
    public UILabel m_yellowBoxValueLabel;
    public UILabel m_goldValueLabel;
    public UILabel m_diaValueLabel;
    public UILabel m_enchantStoneValueLabel;
    public UILabel m_awakenStoneValueLabel;
    public GameObject m_winObject;
    public GameObject m_loseObject;

    [Header("Menu")]
    public GameObject m_nextButtonObject;
    public GameObject m_continueButtonObject;
    public dhUIButton m_doubleRewardButton;
    public UIGrid m_menuGrid;
    public GameObject m_extraSpine;

    /// <summary>
    /// Set in SetPopupInfo and read by setReward and every button handler; stays null if the popup
    /// was opened with another data type, and then those handlers do nothing.
    /// </summary>
    private TowerResultPopupData m_popupData = null;

    /// <summary>
    /// Layers the popup from LowDepth upward: effect and cat spines at +1, both panels at +2, box
    /// spines at +3, so the boxes draw over the panels. For example, LowDepth 10 gives 11, 12 and
    /// 13.
    /// </summary>
    public override void SetPopupInfo(PopupType popupType, PopupData popupData, System.Action okAction = null, Action cancelAction = null, object param = null)
    {
        // spine bring forward
        Util.SetSpineDepth(m_effectSpine, LowDepth + 1);
        Util.SetSpineDepth(m_catSpine, LowDepth + 1);
        if (m_panel)
        {
            m_panel.sortingOrder = LowDepth + 2;
            m_panel.depth = LowDepth + 2;
        }
        if (m_bgPanel)
        {
            m_bgPanel.sortingOrder = LowDepth + 2;
            m_bgPanel.depth = LowDepth + 2;
        }
        for (int i = 0; i < m_boxSpines.Length; i++)
            Util.SetSpineDepth(m_boxSpines[i], LowDepth + 3);

        // Anything that isn't a TowerResultPopupData leaves every win/lose object, label and sound
        // untouched; only the depths and the base setup are applied.
        var data = popupData as TowerResultPopupData;
        m_popupData = data;
        if (data)
        {
            // win or lose;
            if (m_winObject)
                m_winObject.SetActive(data.win);

            if (m_loseObject)
                m_loseObject.SetActive(!data.win);

            if (m_nextButtonObject)
                m_nextButtonObject.SetActive(data.win);

            // Continue is offered only on a loss, and only when the data allows it.
            if (m_continueButtonObject)
                m_continueButtonObject.SetActive(!data.win && data.validContinue);

            if (m_doubleRewardButton)
                m_doubleRewardButton.cacheGameObject.SetActive(data.win);

            // Runs after the buttons are toggled, so the grid lays out the final set of buttons.
            if (m_menuGrid)
                m_menuGrid.Reposition();

            // Reads the activeSelf values set just above, so it has to stay after them; the extra
            // spine shows whenever continue or double reward is shown.
            if (m_extraSpine)
                m_extraSpine.SetActive(m_continueButtonObject.activeSelf || (m_doubleRewardButton.cacheGameObject.activeSelf));

            if (m_titleSprite)
                m_titleSprite.spriteName = data.win ? "win" : "lose";

            if (m_effectSpine)
            {
                // The skin has to be set before Initialize(true) rebuilds the skeleton, or the old
                // skin would stay; the single looping "animation" track then plays on that skin.
                m_effectSpine.initialSkinName = data.win ? "win" : "lose";
                m_effectSpine.Initialize(true);
                m_effectSpine.state.SetAnimation(0, "animation", true);
            }

            setReward();

            SoundManager.instance.PlaySound(
                SoundManager.SoundType.effect,
                data.win ? "tower_win" : "tower_lose",
                false);
        }

        // Base setup runs last, after all win/lose state is in place.
        base.SetPopupInfo(popupType, popupData, okAction, cancelAction, param);
    }

    /// <summary>
    /// Defers showing m_layer through a zero-delay Invoke instead of calling showLayer directly.
    /// </summary>
    public void finishedTweenWidth()
    {
        this.Invoke("showLayer", 0f);
    }

    private void showLayer()
    {
        if (m_layer)
            m_layer.SetActive(true);
    }

    /// <summary>
    /// Writes reward counts to the labels only on a win. With isDouble every value is multiplied by
    /// two, so 3 blue boxes show "6" and 150 gold shows "300". A box type, reward type or item id
    /// missing from the dictionaries leaves that label's text unchanged.
    /// </summary>
    private void setReward(bool isDouble = false)
    {
        if (m_popupData && m_popupData.win)
        {
            // Only Blue and Yellow box lists are shown; the label shows the number of boxes in
            // each list.
            foreach (KeyValuePair<BoxType, List<Box>> objBox in m_popupData.dropBoxs)
            {
                if (objBox.Key == BoxType.Blue)
                {
                    if (m_blueBoxValueLabel)
                        m_blueBoxValueLabel.text = string.Format("{0}", isDouble ? objBox.Value.Count * 2 : objBox.Value.Count);
                }
                else if (objBox.Key == BoxType.Yellow)
                {
                    if (m_yellowBoxValueLabel)
                        m_yellowBoxValueLabel.text = string.Format("{0}", isDouble ? objBox.Value.Count * 2 : objBox.Value.Count);
                }
            }
            if (m_popupData.dropRewards.ContainsKey(RewardType.Gold))
            {
                if (m_goldValueLabel)
                    m_goldValueLabel.text = string.Format("{0}", isDouble ? m_popupData.dropRewards[RewardType.Gold] * 2 : m_popupData.dropRewards[RewardType.Gold]);
            }
            if (m_popupData.dropRewards.ContainsKey(RewardType.Diamond))
            {
                if (m_diaValueLabel)
                    m_diaValueLabel.text = string.Format("{0}", isDouble ? m_popupData.dropRewards[RewardType.Diamond] * 2 : m_popupData.dropRewards[RewardType.Diamond]);
            }

            // Item rewards are keyed by item id, so only the enchant stone and awaken stone ids
            // from Config get a label.
            if (m_popupData.dropItemRewards.ContainsKey(Config.ITEM_ID_ENCHANT_STONE))
            {
                if (m_enchantStoneValueLabel)
                    m_enchantStoneValueLabel.text = string.Format("{0}", isDouble ? m_popupData.dropItemRewards[Config.ITEM_ID_ENCHANT_STONE] * 2 : m_popupData.dropItemRewards[Config.ITEM_ID_ENCHANT_STONE]);
            }
            if (m_popupData.dropItemRewards.ContainsKey(Config.ITEM_ID_AWAKEN_STONE))
            {
                if (m_awakenStoneValueLabel)
                    m_awakenStoneValueLabel.text = string.Format("{0}", isDouble ? m_popupData.dropItemRewards[Config.ITEM_ID_AWAKEN_STONE] * 2 : m_popupData.dropItemRewards[Config.ITEM_ID_AWAKEN_STONE]);
            }
        }
    }

    public void onClickClose()
    {
        Debug.Log("onClickClose");
        SoundManager.instance.PlaySound(
            SoundManager.SoundType.effect,
            SoundManager.effectSoundName.btn_main.ToString(),
            false);

        // Closing goes straight to the lobby scene instead of only hiding the popup.
        SceneTransitionManager.Instance.Show(SceneTransitionManager.Scene.Lobby);
    }

    public void onClickRetry()
    {
        Debug.Log("onClickRetry");

        // The popup is hidden before the callback runs, so the callback starts from a closed
        // result screen.
        HideUI();

        if (m_popupData && m_popupData.RetryCallback != null)
            m_popupData.RetryCallback();
    }

    public void onClickNext()
    {
        Debug.Log("onClickNext");

        HideUI();

        if (m_popupData && m_popupData.NextCallback != null)
            m_popupData.NextCallback();
    }

    public void onClickContinue()
    {
        Debug.Log("onClickNext");

        // Nothing happens until the ad reports back. On success the popup hides and the continue
        // callback runs; on failure the popup stays open.
        AdvertisementManager.Instance.ShowRewardBasedVideo(success =>
        {
            if (success)
            {
                HideUI();

                if (m_popupData && m_popupData.ContinueCallback != null)
                    m_popupData.ContinueCallback();
            }
        });
    }

    public void onClickDoubleReward()
    {
        Debug.Log("onClickNext");

        AdvertisementManager.Instance.ShowRewardBasedVideo(success =>
        {
            if (success)
            {
                // The reward itself is granted through the callback, and only when the ad
                // succeeded.
                if (m_popupData && m_popupData.DoubleRewardCallback != null)
                    m_popupData.DoubleRewardCallback();
            }

            // Passing the ad result makes the labels show doubled values only on success, and the
            // original values otherwise.
            setReward(success);

            if (m_doubleRewardButton)
                m_doubleRewardButton.Enabled = !success;

            if (m_menuGrid)
                m_menuGrid.Reposition();
        });
    }
}
