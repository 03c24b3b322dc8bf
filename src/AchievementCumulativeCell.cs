/*
 * Shows one multi-level achievement. Show sets the icon and name once, then Refresh draws the
 * level medals, progress gauge, claim button and next reward. Clicking claims through the
 * achievement, plays the reward effect when the claim succeeds and redraws the cell.
 */
using Spine.Unity;
using UnityEngine;

public class AchievementCumulativeCell : MonoBehaviour
{
    public UISprite m_iconSprite;
    public UILabel m_nameLabel;

    [Header("Level")]
    public UISprite[] m_levelSprites;

    [Header("Gauge")]
    public UIProgressBar m_progressBar;
    public UILabel m_gaugeValueLabel;

    [Header("Button")]
    public dhUIButton m_rewardButton;
    public GameObject m_rewardObject;
    public GameObject m_completeObject;
    public UILabel m_rewardValueLabel;
    public UISprite m_rewardIconSprite;
    public AlignTools m_rewardAlignTools;
    public SkeletonAnimation m_rewardEffectSpine;

    private Achievement m_achievement;

    /// <summary>
    /// The icon and name are written only here, so Refresh leaves them as they are; the depth goes
    /// to the reward Spine effect.
    /// </summary>
    public void Show(Achievement ach, int depth)
    {
        m_achievement = ach;
        if (ach)
        {
            if (m_iconSprite)
                m_iconSprite.spriteName = ach.Data.IconFileName;

            if (m_nameLabel)
                m_nameLabel.text = ach.Data.name;
        }

        Util.SetSpineDepth(m_rewardEffectSpine, depth);
        Refresh();
    }

    public void Refresh()
    {
        if (m_achievement)
        {
            // Medals beyond the goal count are hidden, and the first level-many light up; for
            // example, level 2 with three goals shows on, on, off.
            for (int i = 0; i < m_levelSprites.Length; ++i)
            {
                m_levelSprites[i].cachedGameObject.SetActive(i < m_achievement.Data.Goals.Length);
                m_levelSprites[i].spriteName = m_achievement.level > i ? "medal_on" : "medal_off";
            }

            // Example: value 30 with goal 50 shows 30 in an NGUI colour tag, then " / 50".
            if (m_gaugeValueLabel)
                m_gaugeValueLabel.text = m_achievement.isAllComplete ? "Complete" : string.Format("[03f496]{0}[-] / {1}", m_achievement.value, m_achievement.GetGoal());

            // The ratio is clamped between 0 and 1: 30/50 gives 0.6, and 70/50 stays at 1.
            if (m_progressBar)
                m_progressBar.Set(Mathf.Min(1, Mathf.Max(0, (float)m_achievement.value / (float)m_achievement.GetGoal())), true);

            // The button is enabled once every level is done, even though the reward block is then
            // hidden and the complete marker shown.
            if (m_rewardButton)
                m_rewardButton.Enabled = m_achievement.status == Achievement.Status.Complete || m_achievement.isAllComplete;

            if (m_rewardObject)
                m_rewardObject.SetActive(!m_achievement.isAllComplete);

            if (m_completeObject)
                m_completeObject.SetActive(m_achievement.isAllComplete);

            if (!m_achievement.isAllComplete)
            {
                RewardType rewardType = m_achievement.GetRewardType();
                string iconName = string.Empty;

                // Each reward kind has its own icon scale; unknown kinds keep an empty icon name
                // and a scale of one.
                Vector3 vec = Vector3.one;
                switch (rewardType)
                {
                    case RewardType.Gold:
                        iconName = "gold";
                        vec = new Vector3(0.7f, 0.7f);
                        break;

                    case RewardType.Diamond:
                        iconName = "dia";
                        vec = new Vector3(0.7f, 0.7f);
                        break;

                    case RewardType.Item:
                        ItemData item = ItemTable.GetData(m_achievement.GetRewardItemId());
                        if (item)
                            iconName = item.IconFileName;
                        vec = new Vector3(0.3f, 0.3f);
                        break;

                    case RewardType.TowerTicket:
                        iconName = "icon_towerticket";
                        vec = new Vector3(0.55f, 0.55f);
                        break;

                    default:
                        break;
                }

                Util.SetUISpriteFileName(m_rewardIconSprite, iconName);

                if (m_rewardIconSprite)
                    m_rewardIconSprite.cachedTransform.localScale = vec;

                if (m_rewardValueLabel)
                    m_rewardValueLabel.text = string.Format("{0}", m_achievement.GetRewardItemValue());

                if (m_rewardAlignTools)
                    m_rewardAlignTools.SetAllign();
            }
        }
    }

    public void onClick()
    {
        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "use_doll", false);

        if (m_achievement)
        {
            // The effect plays only when onReward reports success, but the cell is redrawn either
            // way.
            if (m_achievement.onReward() && m_rewardEffectSpine)
            {
                m_rewardEffectSpine.gameObject.SetActive(true);
                m_rewardEffectSpine.Initialize(true);
                m_rewardEffectSpine.state.SetAnimation(0, "animation", false);
            }

            Refresh();
        }
    }
}
