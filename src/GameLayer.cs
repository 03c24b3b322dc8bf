/*
 * Runs the main play screen. On start it shows the equipped character and the monster picked by
 * the equipped weapon, rotates the background, counts the daily access, and opens tutorial or
 * reward popups. Each frame, Update advances the auto-attack timer and turns taps on empty space
 * into attacks, while a tap on the ad bird offers a rewarded video for cash. Hit only starts the
 * attack animation; damage is rolled in the OnHit handler set in Start, and monster deaths come
 * back through UnitDeath.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using SA.Common.Pattern;
using DarkTonic.MasterAudio;

public class GameLayer : UI_Singleton<GameLayer>
{
    public Camera m_ingameCamera;
    public CharacterUI m_characterUI;
    public UnitUI m_unitUI;
    public PotionsUI potionUI;
    public QuickSlotUI quickSlotUI;
    public Transform m_bgParent;

    [Header("Tutorial")]
    public Transform speedPotionTrans;
    public Transform boxTrans;
    public Transform towerButtonTrans;

    [Header("Water")]
    public GameObject m_waterOnObject;
    public GameObject m_waterOffObject;
    DateTime m_lastTouchDateTime = DateTime.MinValue;

    const string SAVE_BG_INDEX_KEY = "SaveBgIndexKey";
    const int MAX_BG_INDEX = 3;

    /// <summary>
    /// Seconds gathered toward the next automatic attack. Update keeps the remainder after each
    /// attack.
    /// </summary>
    float m_elapsedTime;

    void Start()
    {
        Debug.Log("GameLayer Start");

        DateTime serverTime = SMWWW.instance.GetServerTime();
        // A MinValue server time means the time is unknown, so the daily access check is skipped.
        if (DateTime.MinValue != serverTime)
        {
            //출석 체크
            if (SMUser.Instance.AccessDateTime.Date != serverTime.Date)
            {
                DH_Singleton<AchievementManager>.Instance.AddAchievementValue(AchievementType.Access, 1);

                //접속 시간 저장
                SMUser.Instance.SaveAccessTime();
            }
        }

        if (potionUI)
        {
            potionUI.Init();
        }

        if (quickSlotUI)
        {
            quickSlotUI.Refresh();
        }

        UI_Singleton<ThumbnailBoxUI>.Instance.Refresh();

        if (m_characterUI)
        {
            m_characterUI.SetAttackGaugeVisible( SMUser.AutoAttack);
            // Depth 100 draws the character above the monster, which gets 99.
            m_characterUI.SetDepth(100);
            m_characterUI.Show(SMUser.Instance.EquipCharacter);
            // Works out the damage of each hit. The value is carried negated, so the Add operator
            // subtracts to grow its size. Example: Attack 100, CriticalDamage 2 and a critical
            // roll give -200.
            m_characterUI.OnHit = (hitCount) =>
            {
                if (m_unitUI)
                {
                    bool isCritical = false;
                    long attack =- m_characterUI.character.Attack;
                    // A critical fires when a uniform roll in 0 to 1 falls below CriticalRate, so
                    // a rate of 0.25 crits about a quarter of hits.
                    if (m_characterUI.character.CriticalRate > UnityEngine.Random.Range(0.0f, 1.0f))
                    {
                        attack = (long)(attack * m_characterUI.character.CriticalDamage);
                        isCritical = true;

                        m_unitUI.ShowCriticalEffect();
                    }

                    bool skill = false;
                    if (m_characterUI.character)
                    {
                        // Each active Attack-mode skill rolls its own chance, so several skills
                        // can fire on one hit, and each deals a separate blue hit.
                        List<Skill> skills = m_characterUI.character.CheckActiveSkill();
                        for (int i = 0; i < skills.Count; i++)
                        {
                            if (skills[i].SkillData.skillMode == SkillMode.Attack)
                            {
                                float v = UnityEngine.Random.Range(0.0f, 1.0f);
                                if (skills[i].Chance > v)
                                {
                                    skill = true;

                                    m_unitUI.ShowSkillEffect(skills[i]);

                                    // A fired skill restarts from base attack, which drops the
                                    // critical multiplier applied above; that multiplier is
                                    // applied again after the operator when the hit was critical.
                                    // Example: Attack 100, Multiply 3, critical 2 gives -100*3*2 =
                                    // -600, and the 0.8 to 1.1 variance makes it -480 to -660
                                    // before the buff is added.
                                    attack = -m_characterUI.character.Attack;

                                    if (skills[i].SkillData.Operator == Lorneren.Operator.Add)
                                    {
                                        attack -= (long)skills[i].Value;
                                    }
                                    else if (skills[i].SkillData.Operator == Lorneren.Operator.Multiply)
                                    {
                                        attack *= (long)skills[i].Value;
                                    }

                                    if(isCritical)
                                    {
                                        attack = (long)(attack * m_characterUI.character.CriticalDamage);
                                    }

                                    attack = (long)(attack * UnityEngine.Random.Range(0.8f, 1.1f));
                                    attack += (long)DH_Singleton<BuffManager>.Instance.GetBuffValue(SkillType.DummyDamage);
                                    m_unitUI.Hit(attack, DamageFont.Blue, 0, isCritical, UnitDeath);

                                    SoundManager.instance.PlaySound(SoundManager.SoundType.effect, skills[i].SkillData.Sound, false);

                                    SA.Common.Animation.SA_iTween.ShakePosition(m_ingameCamera.gameObject, new Vector3(0.1f, 0.07f, 0), 0.5f);
                                }
                            }
                        }
                    }

                    // When no skill fired, the plain (possibly critical) attack gets the same
                    // variance and buff, uses the tap's hitCount, and plays the monster's hit
                    // animation followed by idle.
                    if (!skill)
                    {
                        attack = (long)(attack * UnityEngine.Random.Range(0.8f, 1.1f));
                        attack += (long)DH_Singleton<BuffManager>.Instance.GetBuffValue(SkillType.DummyDamage);
                        m_unitUI.Hit(attack, DamageFont.Normal, hitCount, isCritical, UnitDeath);
                        m_unitUI.HitAnimation(() =>
                        {
                            m_unitUI.IdleAnimation();
                        }, hitCount);
                    }
                }
            };
        }

        if (m_unitUI)
        {
            m_unitUI.SetDepth(99);
            m_unitUI.Show(UnitTable.GetData(SMUser.Instance.EquipCharacter.equipWeapon.WeaponData.AppearMonster));
        }

        SoundManager.instance.PlayBgm(SoundManager.SoundType.bgm,  SoundManager.bgmSoundName.bgm_main.ToString(), 1.0f);

        Time.timeScale = 1.0f;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // Rotates the background on each start: a stored 1 gives 2, 2 gives 3, and 3 gives 1. With
        // nothing stored, the default of 1 gives 2.
        setBg(PlayerPrefs.GetInt(SAVE_BG_INDEX_KEY, 1) % MAX_BG_INDEX + 1);

        // During the lobby tutorial only the guide popup opens. Otherwise the offline reward shows
        // first, and the attendance popup opens from its callback.
        if (DH_Singleton<TutorialManager>.Instance.isLobbyTutorial)
        {
            DH_Singleton<TutorialManager>.Instance.ShowTutorialGuidePopup();
        }
        else
        {
            SMUser.Instance.ShowOfflineReward(() =>
            {
                SMUser.Instance.ShowAttendancePopup();
            });
        }

        if (UI_Singleton<BadgeManager>.Instance)
        {
            UI_Singleton<BadgeManager>.Instance.Refresh();
        }

        SetVisibleWater(false == SMUser.IsSleepMode);
        SMUser.IsSleepMode = SMUser.IsSleepMode;

        DH_Singleton<TutorialManager>.Instance.CheckTowerMoveTutorial();
    }

    /// <summary>
    /// Passed to every m_unitUI.Hit as the death callback. It credits kill achievements and quests
    /// with the dead unit's id.
    /// </summary>
    void UnitDeath(Unit unit)
    {
        if (unit && unit.UnitData)
        {
            DH_Singleton<AchievementManager>.Instance.AddAchievementValue(AchievementType.KillUnit, 1, unit.UnitData.id);
            DH_Singleton<QuestManager>.Instance.AddQuestValue(QuestType.KillUnit, 1, unit.UnitData.id);
        }

        // At the tutorial step that waits for a kill, auto attack is switched off before the
        // tutorial advances.
        if (DH_Singleton<TutorialManager>.Instance.isLobbyTutorial && DH_Singleton<TutorialManager>.Instance.tutorialData.type == TutorialData.Type.UnitDeath)
        {
            SMUser.AutoAttack = false;
            DH_Singleton<TutorialManager>.Instance.Next();
        }

		//@메모리 임시적인 릭 해결을 위해 추가
        Resources.UnloadUnusedAssets();
        System.GC.Collect();  
    }

    /// <summary>
    /// Stores the index before loading, so the next start still advances even if the parent or the
    /// Stage_ prefab is missing.
    /// </summary>
    void setBg(int index)
    {
        Debug.Log(index);
        PlayerPrefs.SetInt(SAVE_BG_INDEX_KEY, index);

        if (m_bgParent)
        {
            GameObject prefab = ResourcesManager.LoadAsset<GameObject>(AssetManager.AssetBundleType.Prefab,string.Format("SM/Stage/Stage_{0}", index));
            if (prefab)
            {
                GameObject go = GameObject.Instantiate(prefab) as GameObject;
                go.transform.parent = m_bgParent;
                go.transform.localScale = Vector3.one;
            }
        }
    }

    /// <summary>
    /// Rebuilds the character and the monster, because the equipped weapon decides which monster
    /// appears.
    /// </summary>
    public void OnChangeEquipWeapon()
    {
        if (m_characterUI)
        {
            m_characterUI.Show(SMUser.Instance.EquipCharacter);
        }

        if (m_unitUI)
        {
            m_unitUI.Show(UnitTable.GetData(SMUser.Instance.EquipCharacter.equipWeapon.WeaponData.AppearMonster));

            m_unitUI.WindBottomEffectAnimation();
        }

        UI_Singleton<DropEffectManager>.Instance.ShowBoomParticle();
    }

    void Update()
    {
        if (SMUser.AutoAttack) {
            m_elapsedTime += Time.deltaTime;

            if (m_characterUI && m_isSetAttackGauge)
            {
                // The gauge shows the elapsed time as a fraction of the attack interval, clamped
                // to the range 0 to 1.
                m_characterUI.SetAttackGauge(Mathf.Min(1.0f, Mathf.Max(0.0f, m_elapsedTime / SMUser.Instance.EquipCharacter.AttackSpeedPerSec)));
            }

            // AttackSpeedPerSec is used as the seconds between attacks. Subtracting it keeps the
            // overshoot: with 1.5 and an elapsed time of 1.52, one Hit fires and 0.02 carries
            // over. At most one attack fires per frame.
            if (m_characterUI.isTouchEnabled && SMUser.Instance.EquipCharacter && m_elapsedTime > SMUser.Instance.EquipCharacter.AttackSpeedPerSec)
            {
                Hit();

                m_elapsedTime -= SMUser.Instance.EquipCharacter.AttackSpeedPerSec;
            }
        }


        if (Input.GetMouseButtonDown(0))
        {
            // A 2D raycast with zero direction from the tapped world point only finds the collider
            // under the tap, if there is one.
            var wp = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Vector2 v = wp;
            var ray = new Ray2D(v, Vector2.zero);
            RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction);

            if (hit.collider == null)
            {
                if (m_characterUI && m_characterUI.isTouchEnabled == false)
                {
                    return;
                }

                // A manual tap hides the auto-attack gauge and restarts a 3-second timer that
                // shows it again, so the gauge stays hidden while the player keeps tapping.
                getCacheTouchEffect().Show(v);

                isTouch = true;


                SoundManager.instance.PlaySound(SoundManager.SoundType.effect, SoundManager.effectSoundName.btn_touch.ToString(), false);

                m_isSetAttackGauge = false;

                if (m_characterUI)
                {
                    m_characterUI.SetAttackGaugeVisible(false);
                }

                if (IsInvoking("showAttackGauge"))
                {
                    CancelInvoke("showAttackGauge");
                }

                Invoke("showAttackGauge", 3.0f);
                
                DH_Singleton<QuestManager>.Instance.AddQuestValue(QuestType.TouchAttack, 1, 0);
                
                Hit();
            }
            else if (hit.collider.CompareTag("AdBird"))
            {
                UI_Singleton<DecorationManager>.Instance.HideBird();

                SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "btn_main", false);

                // Confirming the popup plays a rewarded video, and the 10 cash is added only when
                // the video reports success.
                CommonDiaRewardConfirmPopupData data = new CommonDiaRewardConfirmPopupData(LangPack.Get("RewardAdConfirm"), LangPack.Get("WatchAd"), 10);
                PopupUI.ShowPopup(PopupType.CommonDiaRewardConfirmPopup, data, () =>
                {
					AdvertisementManager.Instance.ShowRewardBasedVideo((success) =>
                        {
							if (success)
								{
									Wealth.Instance.AddCash(10);
								}
							});
                }, null);
            }
        }
    }

    //---------------------------------------------------------------

    public Transform m_touchEffectParent;
    public GameObject m_touchEffectItemObject;

    List<TouchEffect> m_cells = new List<TouchEffect>();

    Touch tempTouchs;
    Vector3 touchedPos;
    bool isTouch = false;


    /// <summary>
    /// Returns the first hidden touch effect, or instantiates a new one from
    /// m_touchEffectItemObject. Nothing here removes entries, so the pool matches the most effects
    /// shown at once.
    /// </summary>
    TouchEffect getCacheTouchEffect()
    {
        for (int i = 0; i < m_cells.Count; i++)
        {
            if (m_cells[i].status == TouchEffect.Status.Hide)
            {
                return m_cells[i];
            }
        }

        // create new touch effect
        GameObject clone = GameObject.Instantiate(m_touchEffectItemObject) as GameObject;
        TouchEffect cell = clone.GetComponent<TouchEffect>();

        if (cell)
        {
            cell.cacheTransform.parent = m_touchEffectParent;
            cell.cacheTransform.localScale = Vector3.one;

            m_cells.Add(cell);

            return cell;
        }

        return null;
    }

    public void onTouchPress()
    {

    }

    /// <summary>
    /// Only starts the attack animation; damage is worked out in the OnHit handler set in Start.
    /// </summary>
    public void Hit()
    {
        if (m_characterUI && m_characterUI)
        {
            m_characterUI.AttackAnimation();
      
        }
    }

    bool m_isSetAttackGauge = true;
    /// <summary>
    /// Called by name through Invoke and CancelInvoke in Update, so renaming this method silently
    /// stops the gauge from returning.
    /// </summary>
    void showAttackGauge() {

        m_isSetAttackGauge = true;

        if (m_characterUI)
        {
            m_characterUI.SetAttackGaugeVisible(true);
        }
    }

    /// <summary>
    /// The on and off water objects are always set opposite to each other.
    /// </summary>
    public void SetVisibleWater(bool b)
    {
        if (m_waterOnObject)
        {
            m_waterOnObject.SetActive(b);
        }

        if (m_waterOffObject)
        {
            m_waterOffObject.SetActive(!b);
        }
    }
}
