/*
 * Shows a rare-item reveal with a Spine animation, one item at a time. Show queues an item while
 * one is on screen or others are waiting. _show sets the icon and plays the animation, whose named
 * events fade the icon and text in and out. The Complete event clears IsView and calls _hide,
 * which starts the next queued item or hides the effect.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;

public class GainEffectManager : UI_Singleton<GainEffectManager> 
{

    public UILabel m_textLabel;
    public TweenAlpha m_itemTweenAlpha;
    public TweenAlpha m_textTweenAlpha;

    public GameObject m_spineGameObject;
    public SkeletonAnimation m_spine;
    public UISprite m_iconSprite;
    public bool IsView = false;

    Queue<InventoryEntity> m_queue = new Queue<InventoryEntity>();

    public void Show(InventoryEntity item)
    {
        if(item)
        {
            // The queue count is checked as well so a new item waits behind those already queued,
            // keeping their order.
            if(0 < m_queue.Count || IsView)
            {
                m_queue.Enqueue(item);                
            }
            else
            {
                _show(item);
            }
        }
    }

    void _hide()
    {
        //effect gameobject hide
        if(0 < m_queue.Count)
        {  
            _show(m_queue.Dequeue());
        }
        else if(m_spineGameObject)
        {
            m_spineGameObject.SetActive(false);
        }
    }

    void _show(InventoryEntity item)
    {
        IsView = true;
        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "get_rare_item");
        if (m_spineGameObject)
        {
            m_spineGameObject.SetActive(true);
        }
        if (m_textLabel)
        {
            // Cleared so the previous item's name is not shown before this animation's start event
            // sets the new text.
            m_textLabel.text = string.Empty;
        }

        Util.SetUISpriteFileName(m_iconSprite, item.ImageFileName);
        m_iconSprite.cachedGameObject.SetActive(true);
        if (m_spine)
        {
            m_spine.Initialize(true);
            m_spine.state.SetAnimation(0, "animation", false);
            // Events are matched by name: item_start fades the icon in, start sets and fades in
            // the text for this item, and end fades both out.
            m_spine.state.Event += (Spine.TrackEntry trackEntry, Spine.Event e) =>
            {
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
                        m_textLabel.text = string.Format(LangPack.Get("GainPopupText"), item.name);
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

            // Completion ends this reveal and chains to the next queued item through _hide.
            m_spine.state.Complete += (Spine.TrackEntry trackEntry) =>
            {
                IsView = false;
                _hide();
            };
        }
    }
}
