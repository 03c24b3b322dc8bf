/*
 * Draws one day of an attendance calendar: the day number, a reward icon scaled for its type, the
 * amount and a stamp animation. Show places the stamp for days already claimed, and ShowStamp
 * plays it with a sound for a new claim.
 */
using UnityEngine;
using Spine.Unity;

public class AttendanceCell : MonoBehaviour
{
    public UISprite m_iconSprite;
    public UILabel m_dayLabel;
    public UILabel m_valueLabel;
    public SkeletonAnimation m_stampSpine;

    public void Show(int day, RewardType type, string iconSpriteName, int value, bool isStamp)
    {
        if (m_dayLabel)
            m_dayLabel.text = string.Format("{0}DAY", day);

        Util.SetUISpriteFileName(m_iconSprite, iconSpriteName);

        if (m_iconSprite)
            m_iconSprite.cachedTransform.localScale = Util.GetRewardTypeScale(type);

        if (m_valueLabel)
            m_valueLabel.text = string.Format("{0}", value);

        if (m_stampSpine)
        {
            m_stampSpine.gameObject.SetActive((isStamp));

            if (isStamp)
            {
                m_stampSpine.Initialize(true);
                // Already-stamped days play at ten times speed so the stamp appears almost at
                // once; ShowStamp resets to normal speed.
                m_stampSpine.timeScale = 10f;
                m_stampSpine.state.SetAnimation(0, "animation", false);
            }
        }
    }

    public void SetDepth(int depth)
    {
        Util.SetSpineDepth(m_stampSpine, depth);
    }

    public void ShowStamp()
    {
        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "stamp", false);

        if (m_stampSpine)
        {
            m_stampSpine.gameObject.SetActive(true);
            m_stampSpine.Initialize(true);
            m_stampSpine.timeScale = 1f;
            m_stampSpine.state.SetAnimation(0, "animation", false);
        }
    }
}
