/*
 * Shows how many boxes of one kind the user holds, and opens them. A tap opens one box. A press
 * opens one at once and, if held past half a second, keeps opening one roughly every 0.15 s until
 * the mouse button goes up. Opening plays a sound and a Spine "use" animation, grants the reward,
 * removes the box from the user's store, saves, and refreshes the count. Ad-type boxes need a
 * successful rewarded video first unless the user has no-ads. For box ID 4, a countdown runs
 * instead while the ad cooldown is active, and when it finishes Refresh runs again.
 */
using System;
using SA.Common.Pattern;
using SM;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public class ThumbnailBoxCell : MonoBehaviour
{
    /// <summary>
    /// The only box ID whose count display waits for the rewarded-ad cooldown.
    /// </summary>
    private const int RARE_AD_BOX_ID = 4;

    public int BoxID;
    public SkeletonAnimation m_spine;
    public UILabel m_countLabel;
    public TimerUI m_timerUI;

    /// <summary>
    /// Seconds since the last auto-open during a hold; it is reset after each open.
    /// </summary>
    private float timer;
    private bool m_isPlay;

    // Use this for initialization
    void Start()
    {
        if (m_timerUI)
        {
            m_timerUI.SetMode(TimerUI.Mode.Real);
            m_timerUI.setTextType(TimerUI.TextType.MMSS);
            // Re-running Refresh when the countdown ends lets the count label update again.
            m_timerUI.setFinishedCallback(() =>
            {
                Refresh();
            });
        }
    }

    public void Refresh()
    {
		int count = SMUser.Instance.GetBoxCount(BoxID);

        if (BoxID == RARE_AD_BOX_ID)
        {
            DateTime serverTime = SMWWW.instance.GetServerTime();
            // A MinValue server time is treated as unknown, so the count is shown without checking
            // the cooldown.
            if (serverTime != DateTime.MinValue)
            {
                if (m_timerUI)
                {
                    m_timerUI.stopTimer();
                }

                // For example, with a 300-second delay and 120 seconds elapsed, the timer starts
                // at 180 s and ticks every second, while the count label is left as it was.
                TimeSpan timeSpan = serverTime - AdvertisementManager.LastOpenAdBoxTime;
                if (Config.REWARD_AD_DELAY_SEC <= timeSpan.TotalSeconds)
                {
                    if (m_countLabel)
                    {
                        m_countLabel.text = string.Format("{0}", count);
                    }
                }
                else
                {
                    if (m_timerUI)
                    {
                        m_timerUI.Reset();
                        m_timerUI.startTimer((float)(Config.REWARD_AD_DELAY_SEC - timeSpan.TotalSeconds), 1.0f);
                    }
                }
            }
            else
            {
                if (m_countLabel)
                {
                    m_countLabel.text = string.Format("{0}", count);
                }
            }
        }
        else
        {
            if (m_countLabel)
            {
                m_countLabel.text = string.Format("{0}", count);
            }
        }
	}

    private void openBox(Box box)
    {
        if (box)
        {
            SoundManager.instance.PlaySound(SoundManager.SoundType.effect, SoundManager.effectSoundName.use_doll.ToString());

            if (m_spine)
            {
                // Re-initialising resets the skeleton so the use animation restarts on every open,
                // then the looping default animation is queued after it.
                m_spine.Initialize(true);
                m_spine.state.SetAnimation(0, string.Format("use_{0}", BoxID), false);
                m_spine.state.AddAnimation(0, "default", true, 0);
            }

            // The reward is granted before the box is removed and the data saved, so the save
            // covers both.
            box.onReward();
			SMUser.Instance.RemoveBox(box);
			SMUser.Instance.SaveBoxData();
			Refresh();
        }
        else
        {
            // With no box left, only the plain button sound plays.
            SoundManager.instance.PlaySound(SoundManager.SoundType.effect, SoundManager.effectSoundName.btn_main.ToString());
        }
    }

    private void openNormalBox()
    {
        Box box = SMUser.Instance.GetBox(BoxID);
        if (box)
        {
            openBox(box);
        }
    }

    private void Update()
    {
        if (m_isPlay)
        {
            timer += Time.deltaTime;
            // At 60 fps this opens about one box every ten frames.
            if (0.15f < timer)
            {
                timer = 0;

                openNormalBox();
            }
        }

        // The hold is also ended here because the button can be released outside the cell.
        if (Input.GetMouseButtonUp(0))
        {
            onRelease();
        }
    }

    private void playAutoOpen()
    {
        if (IsInvoking("playAutoOpen"))
        {
            CancelInvoke("playAutoOpen");
        }

        m_isPlay = true;
        timer = 0;
    }

    public void onClick()
    {
        Box box = SMUser.Instance.GetBox(BoxID);
        if (box)
        {
            if (box.Data.type == BoxType.Ad && !SMUser.Instance.Noads)
            {
                // Taps are ignored while the cooldown timer is running, so an ad box can't be
                // opened again before the delay passes.
                if (m_timerUI && !m_timerUI.isPlay)
                {
                    Singleton<AdvertisementManager>.Instance.ShowRewardBasedVideo((success) =>
                    {
                        if (success)
                        {
                            //바로 보상을 해준다.
                            AdvertisementManager.LastOpenAdBoxTime = SMWWW.instance.GetServerTime();
                            openBox(box);
                        }
                    });
                }
            }
            else
            {
                openBox(box);
            }
        }
    }

    public void onPress()
    {
        // A release within 0.5 s cancels this, so a short press opens only one box.
        Invoke("playAutoOpen", 0.5f);

        openNormalBox();
    }

    public void onRelease()
    {
        m_isPlay = false;

        if (IsInvoking("playAutoOpen"))
        {
            CancelInvoke("playAutoOpen");
        }
    }
}
