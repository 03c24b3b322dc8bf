/*
 * Plays a reward animation. The data carries a reward result, which _show(RewardResult) turns into
 * an icon file name and a display name. _show(string, string, int) then plays a sound, shows the
 * icon and drives a Spine animation whose named events fade the icon and caption in and out. When
 * the animation completes, the popup hides itself. SetPopupInfo also puts the Spine one above the
 * popup's LowDepth and the panel two above it.
 */
using UnityEngine;
using System;
using Spine;

public class GainEffectPopupData : PopupData
{
    public RewardResult result;

    public GainEffectPopupData(RewardResult result)
    {
        this.result = result;
    }
}

public class GainEffectPopup : PopupUI
{
    public UILabel m_textLabel;
    public TweenAlpha m_itemTweenAlpha;
    public TweenAlpha m_textTweenAlpha;

    public GameObject m_spineGameObject;

    public Spine.Unity.SkeletonAnimation m_spine;
    public UISprite m_iconSprite;

    public UIPanel m_panel;

    public override void SetPopupInfo(PopupType popupType, PopupData popupData, Action okAction = null, Action cancelAction = null, object param = null)
    {
        GainEffectPopupData data = popupData as GainEffectPopupData;

        if (data)
        {
            _show(data.result);
        }

        Util.SetSpineDepth(m_spine, LowDepth + 1);

        if (m_panel != null)
        {
            // depth orders the panel among NGUI panels, and sortingOrder orders it among renderers
            // such as the Spine mesh.
            m_panel.depth = LowDepth + 2;
            m_panel.sortingOrder = LowDepth + 2;
        }

        base.SetPopupInfo(popupType, popupData, okAction, cancelAction, param);
    }

    private void _show(RewardResult result)
    {
        string image = string.Empty;
        string name = string.Empty;

        // Box and Material leave image and name empty. Item and Potion read them from their
        // tables, and they also stay empty when the ID has no row. Any other type uses its large
        // type icon and uses the type's name as the language key; a Gold reward, for example,
        // shows the large gold icon.
        switch (result.rewardType)
        {
            case RewardType.Box :
            break;

            case RewardType.Material :
            break;

            case RewardType.Item :
            {
                var data = ItemTable.GetData(result.ID);
                if (data)
                {
                    image = data.ImageFileName;
                    name = data.name;
                }
            }
            break;

			case RewardType.Potion :
			{
				var data = PotionTable.GetData(result.ID);
				if (data)
				{
					image = data.IconFileName;
					name = data.name;
				}
			}
			break;

            default:
                image = Util.GetLargeRewardTypeIconFileName(result.rewardType);
                name = LangPack.Get(result.rewardType.ToString());
                break;
        }

        // The reward value is converted to int for the caption.
        _show(image, name, (int)result.Value);
    }

    private void _show(string image, string name, int value)
    {
        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "roulette_result", false);

        if (m_spineGameObject)
        {
            m_spineGameObject.SetActive(true);
        }

        if (m_textLabel)
        {
            // The caption is cleared first and filled only on the start event, so old text never
            // shows during the intro.
            m_textLabel.text = string.Empty;
        }

        Util.SetUISpriteFileName(m_iconSprite, image);
        m_iconSprite.cachedGameObject.SetActive(true);

        if (m_spine)
        {
            // Initialize(true) recreates the skeleton and its animation state, so each showing
            // starts fresh and the handlers below attach to the new state.
            m_spine.Initialize(true);
            // Track 0 without looping, so Complete fires once when the animation ends.
            m_spine.state.SetAnimation(0, "animation", false);
            m_spine.state.Event += (trackEntry, e) =>
            {
                // Events are matched by their name: item_start fades the icon in; start writes a
                // caption such as "Gold +500" and fades it in; end fades both out.
                if (e.ToString().Equals("item_start"))
                {
                    if (m_itemTweenAlpha)
                    {
                        m_itemTweenAlpha.PlayForward();
                    }
                }
                else if (e.ToString().Equals("start"))
                {
                    if (m_textLabel)
                    {
                        m_textLabel.text = string.Format("{0} +{1}",name, value);
                    }

                    if (m_textTweenAlpha)
                    {
                        m_textTweenAlpha.PlayForward();
                    }
                }
                else if (e.ToString().Equals("end"))
                {
                    if (m_itemTweenAlpha)
                    {
                        m_itemTweenAlpha.PlayReverse();
                    }

                    if (m_textTweenAlpha)
                    {
                        m_textTweenAlpha.PlayReverse();
                    }
                }
            };
            m_spine.state.Complete += trackEntry =>
            {
                // Closes the popup as soon as the single play of the animation finishes.
                HideUI();
            };
        }
    }
}
