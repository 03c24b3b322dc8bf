/*
 * Shows one tutorial step as an overlay: a text bubble, an optional sub-text and arrow, and for
 * finger steps a finger placed over a known button in the current screen.
 * TutorialTouchGuidePopupData carries the TutorialData into SetPopupInfo, which passes it to
 * SetTutorial; SetTutorial can also be called directly for later steps. Taps are handled by
 * onClickEmpty for plain steps and by onClickFinger for finger steps. Each handler does the game
 * action for that step id and calls TutorialManager.Next. m_validButton allows only one accepted
 * tap per SetTutorial call.
 */
using UnityEngine;
using LORDELIX;
using LORDELIX.UI;

public class TutorialTouchGuidePopupData : PopupData
{
    public TutorialData tutorialData;

    public TutorialTouchGuidePopupData(TutorialData data) : base()
    {
        tutorialData = data;
    }
}

public class TutorialTouchGuidePopup : PopupUI
{
    public GameObject m_fingerObject;
    public Spine.Unity.SkeletonAnimation m_fingerSpine;
    public Transform m_fingerTrans;

    [Header("Text")]
    public GameObject m_textObject;
    public TweenScale m_textTweenSclae;
    public UILabel m_textLabel;
    public UILabel m_subTextLabel;
    public GameObject m_arrowObject;
    public Transform m_textTrans;

    TutorialData m_currentTutorialData;
    /// <summary>
    /// Set to true by SetTutorial and cleared by the first accepted tap, so repeated taps cannot
    /// advance the same step twice.
    /// </summary>
    bool m_validButton = false;

    public override void SetPopupInfo(PopupType popupType, PopupData popupData, System.Action okAction = null, System.Action cancelAction = null, object param = null)
    {
        var data = popupData as TutorialTouchGuidePopupData;
        if (data)
        {
            SetTutorial(data.tutorialData);
        }

        base.SetPopupInfo(popupType, popupData, okAction, cancelAction, param);
    }

    public void SetTutorial(TutorialData data)
    {
        m_validButton = true;
        m_currentTutorialData = data;

        // An empty text hides the bubble and skips both the scale tween and the localization
        // lookup.
        if (m_textObject)
            m_textObject.SetActive(0 < data.text.Length);

        if (0 < data.text.Length)
        {
            // set text bubble
            if (m_textTweenSclae)
                m_textTweenSclae.PlayForward();

            if (m_textLabel)
                m_textLabel.text = LangPack.Get(data.text);
        }

        // active type
        if (m_fingerObject)
            m_fingerObject.SetActive(data.type == TutorialData.Type.Finger);

        if (data.type == TutorialData.Type.Finger)
        {
            // Each step id is matched to a world position from a singleton screen. An id with no
            // match, or step 201 when ExtraTransform is unset, leaves the finger at the world
            // origin.
            var targetTrans = Vector3.zero;

            if(data.id == 3)
            {
                targetTrans = UI_Singleton<GameLayer>.Instance.speedPotionTrans.position;
            }
            else if(data.id == 6)
            {
                targetTrans = UI_Singleton<GameLayer>.Instance.boxTrans.position;
            }
            else if(data.id == 10)
            {
                targetTrans = UI_Singleton<ChallengeLobbyUI>.Instance.m_attackButton.cacheTransform.position;
            }
            else if(data.id == 11)
            {
                targetTrans = UI_Singleton<ChallengeLobbyUI>.Instance.m_defecneButton.cacheTransform.position;
            }

            else if(data.id == 100)
            {
                targetTrans = UI_Singleton<LobbyUI>.Instance.m_makeWeaponButtonTrans.position;
            }
            else if(data.id == 101)
            {
                targetTrans = UI_Singleton<WeaponFactoryUI>.Instance.m_makeButtonTrans.position;
            }

            else if(data.id == 200)
            {
                targetTrans = UI_Singleton<GameLayer>.Instance.towerButtonTrans.position;
            }
            else if(data.id == 201)
            {
                if (TutorialManager.ExtraTransform)
                    targetTrans = TutorialManager.ExtraTransform.position;
            }

            if (m_fingerTrans)
                m_fingerTrans.position = targetTrans;
        }

        if (m_arrowObject)
            m_arrowObject.SetActive(data.arrow);

        if (m_subTextLabel)
        {
            // The sub-text label is hidden when the key is empty, but its text is still set from
            // LangPack.
            m_subTextLabel.cachedGameObject.SetActive(0 < data.SubText.Length);
            m_subTextLabel.text = LangPack.Get(data.SubText);
        }

        if (m_textTrans)
        {
            var pos = m_textTrans.localPosition;
            // Only the vertical local position comes from the data; x and z stay as they are.
            pos.y = data.TextPositionY;
            m_textTrans.localPosition = pos;
        }
    }

    public void onClickEmpty()
    {
        SoundManager.instance.PlaySound(
            SoundManager.SoundType.effect,
            SoundManager.effectSoundName.btn_main.ToString(),
            false);

        Debug.Log("onClickEmpty");
        if (m_currentTutorialData)
        {
            // Taps on the empty area count only for steps without a finger; finger steps ignore
            // them and wait for onClickFinger.
            if (m_currentTutorialData.type == TutorialData.Type.None)
            {
                if (!m_validButton)
                    return;

                m_validButton = false;

                // In any other mode the tap is still used up, since m_validButton is already
                // false, but the tutorial does not move forward here.
                if (m_currentTutorialData.mode == TutorialData.Mode.WaitClicked)
                {
                    TutorialManager.Instance.Next();
                }
            }
        }
    }

    public void onClickFinger()
    {
        SoundManager.instance.PlaySound(
            SoundManager.SoundType.effect,
            SoundManager.effectSoundName.btn_main.ToString(),
            false);

        Debug.Log("onClickFinger");
        // Stays true for every WaitClicked step except 11, which moves the tutorial forward from
        // its animation callback instead.
        bool next = true;

        if (m_currentTutorialData && m_currentTutorialData.type == TutorialData.Type.Finger)
        {
            if (!m_validButton)
                return;

            m_validButton = false;

            if (m_currentTutorialData.mode == TutorialData.Mode.WaitClicked)
            {
                // Each id reproduces the action of the button under the finger: 1 hits, 3 uses the
                // first potion and turns on auto attack, 6 opens the first box cell, and 10 hits
                // and plays the unit's defence animation.
                if (m_currentTutorialData.id == 1)
                {
                    UI_Singleton<GameLayer>.Instance.Hit();
                }
                else if (m_currentTutorialData.id == 3)
                {
                    UI_Singleton<GameLayer>.Instance.potionUI.m_buttons[0].onClick();
                    SMUser.AutoAttack = true;
                }
                else if (m_currentTutorialData.id == 6)
                {
                    UI_Singleton<ThumbnailBoxUI>.Instance.m_cells[0].onClick();
                }
                else if (m_currentTutorialData.id == 10)
                {
                    UI_Singleton<ChallengeLayer>.Instance.HitCharacter();

                    if (UI_Singleton<ChallengeLayer>.Instance.m_unitUI)
                    {
                        UI_Singleton<ChallengeLayer>.Instance.m_unitUI.DefenceAnimation(() =>
                        {
                            UI_Singleton<ChallengeLayer>.Instance.m_unitUI.IdleAnimation();
                        });
                    }
                }
                else if (m_currentTutorialData.id == 11)
                {
                    // Step 11 advances only after the unit's attack animation ends and it returns
                    // to idle; the challenge layer's defence runs 0.5 seconds after the tap.
                    next = false;
                    if (UI_Singleton<ChallengeLayer>.Instance.m_unitUI)
                    {
                        UI_Singleton<ChallengeLayer>.Instance.m_unitUI.AttackAnimation(() =>
                        {
                            UI_Singleton<ChallengeLayer>.Instance.m_unitUI.IdleAnimation();
                            TutorialManager.Instance.Next();
                        });
                    }

                    this.Invoke("characterDefence", 0.5f);
                }

                if (next)
                    TutorialManager.Instance.Next();
            }

            else if(m_currentTutorialData.id == 100)
            {
                SceneTransitionManager.Instance.Show(SceneTransitionManager.Scene.WeaponFactory);
            }
            else if(m_currentTutorialData.id == 101)
            {
                // The make-weapon tutorial is marked complete before the make action runs.
                TutorialManager.Instance.CompleteMakeWeaponTutorial();
                UI_Singleton<WeaponFactoryUI>.Instance.onClickMakeWeapon();
            }
            else if(m_currentTutorialData.id == 200)
            {
                SceneTransitionManager.Instance.Show(SceneTransitionManager.Scene.Challenge, null, null, true);
            }
            else if(m_currentTutorialData.id == 201)
            {
                // Step 201 runs a callback held by TutorialManager, the one set alongside
                // ExtraTransform for the finger position.
                if (TutorialManager.ExtraCallback != null)
                    TutorialManager.ExtraCallback();
            }
        }
    }

    private void characterDefence()
    {
        UI_Singleton<ChallengeLayer>.Instance.DefenceCharcater();
    }
}
