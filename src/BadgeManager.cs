/*
 * Shows or hides the menu badges from game state: the saved collect flag, claimable achievement
 * rewards, a free roulette spin and awaken materials. Every updater except UpdateAwaken also
 * refreshes the drop-down badge, which is lit when any of collect, achievement or roulette is.
 * Refresh runs all four updaters.
 */
using UnityEngine;

public class BadgeManager : UI_Singleton<BadgeManager> {

    public GameObject m_collect;
    public GameObject m_achievement;
    public GameObject m_awaken;
    public GameObject m_dropDownObject;
    public GameObject m_rouletteObject;
    public override void Refresh()
    {
        base.Refresh();

        // The collect flag is stored as 1 in PlayerPrefs; a missing key reads as 0, so no badge.
        // Passing it back through UpdateCollect rewrites the same value.
        UpdateCollect(PlayerPrefs.GetInt(SAVE_COLLECT_BADGE_KEY)== 1);
        UpdateAchievement();
        UpdateAwaken();
        UpdateRoulette();
    }

    public void UpdateDropDown()
    {
        if(m_dropDownObject)
        {
            m_dropDownObject.SetActive(PlayerPrefs.GetInt(SAVE_COLLECT_BADGE_KEY)== 1 || DH_Singleton<AchievementManager>.Instance.IsRewardAchievement() || DH_Singleton<RouletteManager>.Instance.isFree);
        }
    }

    public void UpdateRoulette()
    {
        if (m_rouletteObject)
        {
            m_rouletteObject.SetActive(DH_Singleton<RouletteManager>.Instance.isFree);
        }
        UpdateDropDown();
    }

    public void UpdateCollect(bool b)
    {
        // UpdateDropDown and Refresh read this saved value, so it must be written before they run.
        PlayerPrefs.SetInt(SAVE_COLLECT_BADGE_KEY, b ? 1 : 0);
        if (m_collect)
        {
            m_collect.SetActive(b);
        }
        UpdateDropDown();
    }

    const string SAVE_COLLECT_BADGE_KEY = "SAVE_COLLECT_BADGE_KEY";

    public void UpdateAchievement()
    {
        bool b = DH_Singleton<AchievementManager>.Instance.IsRewardAchievement();
        if (m_achievement)
        {
            m_achievement.SetActive(b);
        }
        UpdateDropDown();
    }

    public void UpdateAwaken()
    {
        bool b = false;
        // The awaken badge lights only when a next awaken step exists and the inventory holds its
        // recipe's materials; it does not feed the drop-down badge.
        if (SMUser.Instance.EquipCharacter)
        {
            var nextData = AwakenTable.GetData(SMUser.Instance.EquipCharacter.AwakenData.Next);
            if (nextData)
            {
                b = DH_Singleton<InventoryManager>.Instance.CheckMaterialWithRecipe(RecipeTable.GetData(nextData.RecipeID), false);
            }
        }
        if (m_awaken)
        {
            m_awaken.SetActive(b);
        }
    }
}
