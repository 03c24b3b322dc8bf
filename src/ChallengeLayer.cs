/*
 * Runs one tower challenge run. An entry popup picks a difficulty, then the hero walks along a
 * parallax background to each enemy slot in turn and fights by tapped or automatic attacks. After
 * the regular monsters, a boss appears. m_pivot counts the enemies spawned, and it decides both
 * when the boss appears and when the run is won. Drops from each kill are summed into three
 * dictionaries and granted by getReward. Status gates input: only Battle accepts attacks and
 * defends, and GameOver blocks further damage. A result popup then offers retry, next stage or
 * continue.
 */
using IgaworksUnityAOS;
using Lorneren;
using SA.Common.Animation;
using SA.Common.Pattern;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChallengeLayer : UI_Singleton<ChallengeLayer>
{
    /// <summary>
    /// Phases of a run; only Battle lets taps and auto attack through, and None is set while an
    /// enemy is dying so no further hits are accepted.
    /// </summary>
    public enum Status
    {
        /// <summary>
        /// 대기중
        /// </summary>
        Wait,

        /// <summary>
        /// 이동중
        /// </summary>
        Move,

        /// <summary>
        /// 전투중
        /// </summary>
        Battle,

        /// <summary>
        /// 전투끝
        /// </summary>
        GameOver,

        None,
    }

    public Camera m_ingameCamera = null;

    [Header("Character")]
    public CharacterUI m_characterUI = null;
    public TweenPosition m_characterTweenPosition = null;

    public Transform m_characterWaitPositionTrans = null;
    public Transform m_characterBattlePositionTrans = null;

    [Header("Unit")]
    public UnitUI m_unitUI = null;
    public FollowTarget m_unitFollowTarget = null;
    public FollowTarget m_dropItemManagerFollowTarget = null;

    [Header("BG")]
    public SMParallaxManager m_parallaxManager = null;
    public FixedParallaxNode m_fixedParallaxNode = null;

    [Header("UI")]
    public ChallengeLobbyUI m_lobbyUI = null;

    public event Action<Status> OnChangeStatus;
    public event Action<UnitData> OnChangeEnemy;

    public event Action OnStartTower;
    public event Action OnMeet;

    protected Status m_status = Status.None;

    StageLevel m_stageLevel = StageLevel.None;

    /// <summary>
    /// Index of the next enemy slot on the fixed parallax node; SetNextEnemy uses it and then
    /// increments it, so during a fight it is one past the current enemy's slot.
    /// </summary>
    int m_pivot = 0;
    TowerData m_towerData = null;

    /// <summary>
    /// Drops collected during the current run, keyed by box type, item ID and reward type; reset
    /// clears them and getReward grants their totals.
    /// </summary>
    Dictionary<BoxType, List<Box>> m_dropBoxs = new Dictionary<BoxType, List<Box>>();
    Dictionary<int, int> m_dropItems = new Dictionary<int, int>();
    Dictionary<RewardType, int> m_dropRewards = new Dictionary<RewardType, int>();

    /// <summary>
    /// Set while the first-time ending dialogue plays, so the talk methods read the ending lines
    /// instead of the regular ones.
    /// </summary>
    bool isEnding = false;
    int talkIndex = 0;
    /// <summary>
    /// Set when the player takes the continue option; the result popup receives its negation, and
    /// reset clears it for the next run.
    /// </summary>
    bool m_isContinue = false;

    public Status status
    {
        get
        {
            return m_status;
        }

        // The event fires before m_status changes, so a handler that reads status still sees the
        // old value.
        protected set
        {
            if (OnChangeStatus != null)
            {
                OnChangeStatus(value);
            }

            m_status = value;
        }
    }

    public TowerData towerData
    {
        get
        {
            return m_towerData;
        }
    }

    PopupUI m_towerPopup = null;
    /// <summary>
    /// Auto battle: outside the tower tutorial, while in Battle with auto enabled, accumulates
    /// frame time and fires one hero attack each time it passes the cooldown.
    /// </summary>
    protected void Update()
    {
        if (DH_Singleton<TutorialManager>.Instance.isTowerTutorial == false)
        {
            if (status == Status.Battle && SMUser.Instance.TowerAutoBattle)
            {
                m_autoElTime += Time.deltaTime;
                // Cooldown is half of AttackSpeedPerSec, floored at 0.125 seconds; for example 0.6
                // gives 0.3 seconds between attacks and 0.2 gives 0.125.
                float cooltime = Mathf.Max(0.125f, SMUser.Instance.EquipCharacter.AttackSpeedPerSec * 0.5f);
                if (cooltime < m_autoElTime)
                {
                    // Subtracting instead of zeroing keeps the leftover time, so the attack rate
                    // stays even when frame times vary.
                    m_autoElTime -= cooltime;
                    HitCharacter();
                }
            }
        }
    }

    /// <summary>
    /// Time accumulated toward the next automatic attack; reset does not clear it, so leftover time
    /// carries over between fights.
    /// </summary>
    float m_autoElTime = 0.0f;
    /// <summary>
    /// Counts entry popup openings in PlayerPrefs and shows an interstitial first on every
    /// TOWER_OPEN_POPUP_AD_COUNT-th opening. With a threshold of 3, openings 1 and 2 store 1 and 2,
    /// and opening 3 shows the ad and stores 0. The popup opens in the ad callback whether or not
    /// the ad succeeded.
    /// </summary>
    void showTowerEnterPopup(bool isNext = false)
    {
        int count = PlayerPrefs.GetInt(Config.SAVE_OPEN_POPUP_AD_COUNT_KEY, 0);
        ++count;
        if (count >= Config.TOWER_OPEN_POPUP_AD_COUNT)
        {
            count = 0;
            AdvertisementManager.Instance.ShowInterstitial((bool success) =>
            {
                _showTowerEnterPopup(isNext);
            });
        }
        else
        {
            _showTowerEnterPopup(isNext);
        }

        // The count is saved right away, before any ad callback runs.
        PlayerPrefs.SetInt(Config.SAVE_OPEN_POPUP_AD_COUNT_KEY, count);
    }
    /// <summary>
    /// Opens the entry popup only when none is open and a weapon is equipped; the popup's destroy
    /// callback clears m_towerPopup, so a call while it is shown does nothing.
    /// </summary>
    void _showTowerEnterPopup(bool isNext = false)
    {
        isEnding = false;
        if (m_towerPopup == null)
        {
            // Puts the scene into Wait with the background scrolling while the player chooses a
            // level.
            MoveForwardWait();

            if (SMUser.Instance.EquipCharacter != null && SMUser.Instance.EquipCharacter.equipWeapon != null)
            {
                int towerEnterID = SMUser.Instance.EquipCharacter.equipWeapon.WeaponData.TowerID;
                // Runs when a level is picked. It reloads tower data from the currently equipped
                // weapon, so the weapon equipped at that moment decides the tower. It then starts
                // the run and tweens the hero toward the battle position.
                TowerEnterPopupData data = new TowerEnterPopupData((StageLevel level) =>
                {
                    m_stageLevel = level;

                    var tower_data = SMUser.Instance.EquipCharacter != null && SMUser.Instance.EquipCharacter.equipWeapon != null ? TowerTable.GetData(SMUser.Instance.EquipCharacter.equipWeapon.WeaponData.TowerID) : null;
                    m_towerData = tower_data;
                    if (tower_data != null)
                    {
                        DH_Singleton<QuestManager>.Instance.AddQuestValue(QuestType.TowerStart, 1, tower_data.id);
                    }

                    if (m_towerData != null && PlayerPrefsManager.IsOnMusic())
                    {
                        SoundManager.instance.PlayBgm(SoundManager.SoundType.bgm, m_towerData.BGM);
                    }
                    if (m_lobbyUI != null)
                    {
                        m_lobbyUI.SetTowerData(m_towerData, level);
                    }
                    if (m_characterUI != null)
                    {
                        m_characterUI.Show(SMUser.Instance.EquipCharacter);
                    }
                    StartTower();

                    if (m_characterTweenPosition != null)
                    {
                        m_characterTweenPosition.ResetToBeginning();
                        // Starts the tween from wherever the hero is now, so the hero does not
                        // jump back to the tween's stored start.
                        m_characterTweenPosition.from = m_characterTweenPosition.cachedTransform.localPosition;
                        m_characterTweenPosition.to = m_characterBattlePositionTrans.localPosition;
                        m_characterTweenPosition.duration = 3f;
                        m_characterTweenPosition.PlayForward();
                    }
                }, isNext);

                m_towerPopup = PopupUI.ShowPopup(PopupType.TowerEnterPopup, data);
                m_towerPopup.onDestoryCallback = () =>
                {
                    m_towerPopup = null;
                };
            }
        }
    }

    /// <summary>
    /// Clears per-run state before retry or next stage: pivot, talk index, continue flag and all
    /// drops. It puts the enemy back on slot 0, puts the hero at the wait position and hides the
    /// lobby UI.
    /// </summary>
    void reset()
    {
        m_pivot = 0;
        talkIndex = 0;
        m_isContinue = false;
        m_dropRewards.Clear();
        m_dropBoxs.Clear();
        m_dropItems.Clear();

        if (m_fixedParallaxNode != null)
        {
            m_fixedParallaxNode.Reset();
            Transform target_t = m_fixedParallaxNode.GetTransformWithPivot(m_pivot);
            if (m_unitFollowTarget != null)
            {
                m_unitFollowTarget.target = target_t;
                m_unitFollowTarget.enabled = true;
            }
        }

        if (m_characterUI != null && m_characterWaitPositionTrans != null)
        {
            m_characterUI.cacheTransform.localPosition = m_characterWaitPositionTrans.localPosition;
        }

        if (m_lobbyUI != null)
        {
            m_lobbyUI.Hide();
        }
    }

    /// <summary>
    /// Reads the tower of the equipped weapon and wires the hero, enemy and background callbacks,
    /// then opens the entry popup; these callbacks stay in place for every later run.
    /// </summary>
    void Start()
    {
        var tower_data = SMUser.Instance.EquipCharacter != null && SMUser.Instance.EquipCharacter.equipWeapon != null ? TowerTable.GetData(SMUser.Instance.EquipCharacter.equipWeapon.WeaponData.TowerID) : null;
        m_towerData = tower_data;
        if (m_towerData != null && PlayerPrefsManager.IsOnMusic())
        {
            SoundManager.instance.PlayBgm(SoundManager.SoundType.bgm, m_towerData.BGM);
        }

        if (m_characterUI != null)
        {
            m_characterUI.SetDepth(100);
            // Runs for each hero attack hit, with damage kept negative. Every active attack skill
            // rolls its own chance and lands its own blue hit, and the plain attack lands only if
            // no skill fired.
            m_characterUI.OnHit = (int hitCount) =>
            {
                if (m_unitUI != null)
                {
                    if (status != Status.GameOver)
                    {
                        // Critical is rolled once per hit and applies to both the plain and the
                        // skill damage; for example Attack 100 with CriticalDamage 1.5 gives -150.
                        bool critical = false;
                        long damage = -m_characterUI.character.Attack;
                        if (m_characterUI.character.CriticalRate > UnityEngine.Random.Range(0.0f, 1.0f))
                        {
                            damage = (long)(damage * m_characterUI.character.CriticalDamage);
                            critical = true;
                            m_unitUI.ShowCriticalEffect();
                        }

                        bool isUsedSkill = false;
                        if (m_characterUI.character != null)
                        {
                            List<Skill> skills = m_characterUI.character.CheckActiveSkill();
                            for (int i = 0; i < skills.Count; ++i)
                            {
                                if (skills[i].SkillData.skillMode == SkillMode.Attack)
                                {
                                    float f = UnityEngine.Random.Range(0.0f, 1.0f);
                                    if (skills[i].Chance > f)
                                    {
                                        isUsedSkill = true;
                                        m_unitUI.ShowSkillEffect(skills[i]);
                                        long skill_damage = -m_characterUI.character.Attack;
                                        // Plus makes the damage more negative by Value, and
                                        // Multiply scales it, so Attack 100 with Value 2 gives
                                        // -200.
                                        if (skills[i].SkillData.Operator == Operator.Add)
                                        {
                                            skill_damage -= (long)skills[i].Value;
                                        }
                                        else if (skills[i].SkillData.Operator == Operator.Multiply)
                                        {
                                            skill_damage = (long)(skill_damage * skills[i].Value);
                                        }

                                        if (critical)
                                        {
                                            skill_damage = (long)(skill_damage * m_characterUI.character.CriticalDamage);
                                        }
                                        // Random spread of 80% to 110%; for example -150 times 0.9
                                        // gives -135.
                                        skill_damage = (long)(skill_damage * UnityEngine.Random.Range(0.8f, 1.1f));
                                        if (m_unitUI.unit.UnitData.type == UnitData.Type.Boss)
                                        {
                                            // Boss targets get the BossDamage buff value added to
                                            // the skill damage.
                                            skill_damage += (long)DH_Singleton<BuffManager>.Instance.GetBuffValue(SkillType.BossDamage);
                                        }
                                        // UnitDeath is passed as the death callback, so a lethal
                                        // skill hit ends the fight the same way a plain hit does.
                                        m_unitUI.Hit(skill_damage, DamageFont.Blue, 0, critical, UnitDeath, () =>
                                        {
                                            SA_iTween.ShakePosition(m_ingameCamera.gameObject, new Vector3(0.1f, 0.07f, 0.0f), 0.5f);
                                        });
                                        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, skills[i].SkillData.Sound);
                                        SA_iTween.ShakePosition(m_ingameCamera.gameObject, new Vector3(0.1f, 0.07f, 0.0f), 0.5f);
                                    }
                                }
                            }
                        }

                        if (isUsedSkill == false)
                        {
                            // The same spread and boss buff as for skills, applied to the plain
                            // attack.
                            damage = (long)(damage * UnityEngine.Random.Range(0.8f, 1.1f));
                            if (m_unitUI.unit.UnitData.type == UnitData.Type.Boss)
                            {
                                damage += (long)DH_Singleton<BuffManager>.Instance.GetBuffValue(SkillType.BossDamage);
                            }
                            m_unitUI.Hit(damage, DamageFont.Normal, hitCount, critical, UnitDeath, () =>
                            {
                                SA_iTween.ShakePosition(m_ingameCamera.gameObject, new Vector3(0.1f, 0.07f, 0.0f), 0.5f);
                            });
                            m_unitUI.HitAnimation(null, hitCount, false);
                        }
                    }
                }
            };
        }
        if (m_unitUI != null)
        {
            m_unitUI.SetDepth(99);
            // Chooses the enemy's move: a defence roll first, then a separate skill roll,
            // otherwise a normal attack. With DefenceChance 0.2 and SkillChance 0.5, that gives
            // 20% defence, 40% skill and 40% normal.
            m_unitUI.AttackCallback = (Unit unit) =>
            {

                if (UnityEngine.Random.value < unit.UnitData.DefenceChance)
                {
                    if (m_unitUI != null)
                    {
                        m_unitUI.DefenceAnimation(() => { });
                    }

                }
                else if (UnityEngine.Random.value < unit.UnitData.SkillChance)
                {
                    if (m_unitUI != null)
                    {
                        m_unitUI.AttackSpecialAnimation(() => { });
                    }

                    // Falls back to the generic enemy attack sound when the unit has no skill
                    // sound.
                    if (unit.UnitData.SkillAttackSound != null && 0 < unit.UnitData.SkillAttackSound.Length)
                    {
                        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, unit.UnitData.SkillAttackSound);
                    }
                    else
                    {
                        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "enemy_attack");
                    }
                }
                else
                {
                    if (m_unitUI != null)
                    {
                        m_unitUI.AttackAnimation(() => { });
                    }
                    SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "enemy_attack");
                    Debug.Log("Moster Attack");
                }
            };
            // Enemy hit on the hero, ignored once the game is over. SkillDamage is cast to a whole
            // number before multiplying, so 2.5 counts as 2, and then a 90% to 110% spread is
            // applied.
            m_unitUI.OnHit = (Unit unit, bool skill) =>
            {
                if (status != Status.GameOver)
                {
                    long damage = -m_unitUI.unit.UnitData.Attack;
                    DamageFont font = DamageFont.Normal;
                    if (skill)
                    {
                        damage *= (long)m_unitUI.unit.UnitData.SkillDamage;
                        font = DamageFont.Blue;
                    }
                    damage = (long)(damage * UnityEngine.Random.Range(0.9f, 1.1f));
                    if (m_characterUI != null)
                    {
                        // The first callback runs when the hero dies and ends the battle as a
                        // loss.
                        m_characterUI.Hit(damage, font, () =>
                        {
                            Debug.Log("Character Death Callback");
                            SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "samurai_die");
                            EndBattle(false);
                        }, () =>
                        {
                            SA_iTween.ShakePosition(m_ingameCamera.gameObject, new Vector3(0.1f, 0.07f, 0.0f), 0.5f);
                        });
                    }
                }
            };
        }
        if (m_fixedParallaxNode != null)
        {
            // Runs when the walk to the current enemy slot finishes. It stops the background,
            // idles the hero and raises OnMeet; during the tower tutorial, OnMeet waits until the
            // guide popup finishes.
            m_fixedParallaxNode.OnFinishedMove = () =>
            {
                SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "battle_start");
                if (m_parallaxManager != null)
                {
                    m_parallaxManager.Stop();
                }
                if (m_characterUI != null)
                {
                    m_characterUI.IdleAnimation(1);
                }

                if (DH_Singleton<TutorialManager>.Instance.isTowerTutorial)
                {
                    DH_Singleton<TutorialManager>.Instance.finishedCallback = () =>
                    {
                        if (OnMeet != null)
                        {
                            OnMeet();
                        }
                    };
                    DH_Singleton<TutorialManager>.Instance.ShowTutorialGuidePopup();
                }
                else
                {
                    if (OnMeet != null)
                    {
                        OnMeet();
                    }
                }
            };

            // Keeps the enemy UI on slot 0 before the first run starts.
            Transform target_t = m_fixedParallaxNode.GetTransformWithPivot(m_pivot);
            if (m_unitFollowTarget != null)
            {
                m_unitFollowTarget.target = target_t;
                m_unitFollowTarget.enabled = true;
            }
        }

        showTowerEnterPopup();
    }

    /// <summary>
    /// Enemy death: sets status to None so taps and auto attack stop, plays the death animation and
    /// then continues the run through EndBattle. Drops are added to the run totals at once, before
    /// the animation ends.
    /// </summary>
    private void UnitDeath(Unit unit)
    {
        Debug.Log("Enemy Death Callback");
        status = Status.None;
        if (unit.UnitData.type == UnitData.Type.Boss)
        {
            // Slow motion for a boss kill until the die animation finishes, where the time scale
            // returns to 1.
            Time.timeScale = 0.3f;
            SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "guard");
        }
        m_unitUI.DieAnimation(() =>
        {
            Time.timeScale = 1;
            // The ending dialogue plays only for a boss, only when the user has not seen the
            // ending yet and the tower has ending lines.
            if (SMUser.Instance.isEndingPlay == false
                && 0 < m_towerData.EndCharacterDialogues.Length
                && unit.UnitData.type == UnitData.Type.Boss)
            {
                SMUser.Instance.CompleteEnding();
                Time.timeScale = 1;
                isEnding = true;
                ChallengeLobbyUI.Instance.Hide();
                StartTalk(() =>
                {
                    Debug.Log("Complete Ending");

                    m_unitUI.Hide();
                    SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "die");
                    m_unitUI.DieEffectAnimation(null);
                    // The top floor also shows the ending popup behind a scene transition; the
                    // battle ends as a win when that popup calls back, after the tower BGM
                    // restarts.
                    if (m_towerData.id == Config.MAX_TOWER_LEVEL_ID)
                    {
                        SceneTransitionManager.Instance.Show(() =>
                        {
                            SceneTransitionManager.Instance.Hide(null);
                            
                            EndingPopupData data = new EndingPopupData(() =>
                            {
                                if (m_towerData != null && PlayerPrefsManager.IsOnMusic())
                                {
                                    SoundManager.instance.PlayBgm(SoundManager.SoundType.bgm, m_towerData.BGM);
                                }
                                EndBattle(true);
                            });
                            PopupUI.ShowPopup(PopupType.EndingPopup, data);
                        });
                    }
                    else
                    {
                        EndBattle(true);
                    }
                });
            }
            else
            {
                m_unitUI.Hide();
                SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "die");
                m_unitUI.DieEffectAnimation(() =>
                {
                    EndBattle(true);
                });
            }
        });

        // Gold, diamond and tower tickets are summed by type, boxes are grouped by box type, and
        // items are summed by item ID. Values are cast to int, and other reward types are not
        // kept.
        List<RewardResult> rewards = m_unitUI.unit.UnitData.GetReward(false);
        for (int i = 0; i < rewards.Count; ++i)
        {
            switch (rewards[i].rewardType)
            {
                case RewardType.Gold:
                    if (m_dropRewards.ContainsKey(RewardType.Gold))
                    {
                        m_dropRewards[RewardType.Gold] += (int)rewards[i].Value;
                    }
                    else
                    {
                        m_dropRewards.Add(RewardType.Gold, (int)rewards[i].Value);
                    }
                    break;
                case RewardType.Diamond:
                    if (m_dropRewards.ContainsKey(RewardType.Diamond))
                    {
                        m_dropRewards[RewardType.Diamond] += (int)rewards[i].Value;
                    }
                    else
                    {
                        m_dropRewards.Add(RewardType.Diamond, (int)rewards[i].Value);
                    }
                    break;
                case RewardType.Box:
                    Box b = new Box(BoxTable.GetData(rewards[i].ID), rewards[i].SubID, rewards[i].boxRewardType);
                    BoxType type = b.Data.type;
                    if (m_dropBoxs.ContainsKey(type))
                    {
                        m_dropBoxs[type].Add(b);
                    }
                    else
                    {
                        List<Box> boxs = new List<Box>();
                        boxs.Add(b);
                        m_dropBoxs.Add(type, boxs);
                    }
                    break;
                case RewardType.Material:
                    break;
                case RewardType.Item:
                    if (m_dropItems.ContainsKey(rewards[i].ID))
                    {
                        m_dropItems[rewards[i].ID] += (int)rewards[i].Value;
                    }
                    else
                    {
                        m_dropItems.Add(rewards[i].ID, (int)rewards[i].Value);
                    }
                    break;
                case RewardType.TowerTicket:
                    if (m_dropRewards.ContainsKey(RewardType.TowerTicket))
                    {
                        m_dropRewards[RewardType.TowerTicket] += (int)rewards[i].Value;
                    }
                    else
                    {
                        m_dropRewards.Add(RewardType.TowerTicket, (int)rewards[i].Value);
                    }
                    break;
                case RewardType.Potion:
                    break;
                case RewardType.Noads:
                    break;
                case RewardType.UnlimitedAttackSpeed:
                    break;
                case RewardType.None:
                    break;
                default:
                    break;
            }
        }


    }

    /// <summary>
    /// Subscribes the lobby attack and defence buttons, and OnDisable removes them so a disabled
    /// layer receives no input.
    /// </summary>
    void OnEnable()
    {
        if (m_lobbyUI != null)
        {
            m_lobbyUI.OnAttack += M_lobbyUI_OnAttack;
            m_lobbyUI.OnDefence += M_lobbyUI_OnDefence;
        }
    }
    void OnDisable()
    {
        // Restores normal time in case the layer is disabled during the boss slow motion.
        Time.timeScale = 1;
        if (m_lobbyUI != null)
        {
            m_lobbyUI.OnAttack -= M_lobbyUI_OnAttack;
            m_lobbyUI.OnDefence -= M_lobbyUI_OnDefence;
        }
    }

    private void M_lobbyUI_OnDefence()
    {
        if (status == Status.Battle)
        {
            DefenceCharcater();
        }
    }

    private void M_lobbyUI_OnAttack()
    {
        if (status == Status.Battle)
        {
            HitCharacter();
        }
    }

    public void HitCharacter()
    {
        if (m_characterUI != null)
        {
            m_characterUI.AttackAnimation();
        }
    }
    public void DefenceCharcater()
    {
        if (m_characterUI != null)
        {
            m_characterUI.DefenceAnimation();
        }
    }

    /// <summary>
    /// Starts a run: counts the achievement, and on Easy sends an Adbrix retention event with the
    /// tower id padded to two digits, such as tower_03_easy. It then spawns the first enemy and
    /// starts walking.
    /// </summary>
    public void StartTower()
    {
        DH_Singleton<AchievementManager>.Instance.AddAchievementValue(AchievementType.TowerEnter, 1);
        if (towerData != null && m_stageLevel == StageLevel.Easy)
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                AdBrixPluginIOS.Retention(string.Format("tower_{0:00}_easy", towerData.id));
            }
            else
            {
                IgaworksUnityPluginAOS.Adbrix.retention(string.Format("tower_{0:00}_easy", towerData.id));
            }
        }
        SetNextEnemy();
        MoveForward();

        if (OnStartTower != null)
        {
            OnStartTower();
        }
    }

    /// <summary>
    /// Grants the collected drops to the wallet, items and boxes. It does not clear the
    /// dictionaries, so each call grants the same totals again.
    /// </summary>
    void getReward()
    {
        if (m_dropRewards.ContainsKey(RewardType.Gold))
        {
            Wealth.Instance.AddGold(m_dropRewards[RewardType.Gold]);
        }
        if (m_dropRewards.ContainsKey(RewardType.Diamond))
        {
            Wealth.Instance.AddCash(m_dropRewards[RewardType.Diamond]);
        }
        if (m_dropRewards.ContainsKey(RewardType.TowerTicket))
        {
            Wealth.Instance.AddTowerTicket(m_dropRewards[RewardType.TowerTicket]);
        }
        foreach (var iter in m_dropItems)
        {
            DH_Singleton<ItemManager>.Instance.AddItem(iter.Key, iter.Value);
        }
        foreach (var iter in m_dropBoxs)
        {
            for (int i = 0; i < iter.Value.Count; ++i)
            {
                SMUser.Instance.AddBox(iter.Value[i], true);
            }
        }
    }

    /// <summary>
    /// Runs once per run, because the GameOver status blocks later calls until continue or a new
    /// run changes it. A win grants the drops and marks the tower cleared before the popup opens.
    /// </summary>
    public void GameOver(bool win)
    {
        if (status != Status.GameOver)
        {
            this.status = Status.GameOver;
            Debug.Log(win ? "GameOver Win" : "GameOver Lose");

            if (win)
            {
                getReward();
                if (m_towerData != null)
                {
                    SMUser.Instance.ClearTower(m_towerData.id);
                }
            }

            // Popup callbacks in order: the first two reset and reopen the entry popup, the second
            // with isNext set; the third continues the fight, and the fourth grants the drops.
            // Gold, diamond and tickets are passed even on a loss, while boxes and items are
            // passed only on a win.
            TowerResultPopupData data = new TowerResultPopupData(win, !m_isContinue, m_dropRewards, win ? m_dropBoxs : null, win ? m_dropItems : null, () =>
            {
                reset();
                showTowerEnterPopup();
            }, () =>
            {
                reset();
                showTowerEnterPopup(true);
            }, () =>
            {
                // Continue puts the enemy back in attack mode, resets and refreshes the hero, and
                // returns to Battle so input works again.
                if (m_unitUI != null)
                {
                    m_unitUI.SetMode(UnitUI.Mode.Attack);
                }
                if (m_characterUI != null)
                {
                    m_characterUI.Clear();
                    m_characterUI.ShowHpBar();
                    m_characterUI.ResetInstant();
                    m_characterUI.Refresh();
                }
                m_isContinue = true;
                status = Status.Battle;
            }, () =>
            {
                getReward();
            });
            PopupUI.ShowPopup(PopupType.TowerResultPopup, data);
        }
    }

    public void StartBattle()
    {
        if (m_unitUI != null)
        {
            m_unitUI.SetMode(UnitUI.Mode.Attack);
            m_unitUI.ShowHpBar();
        }
        // Uses m_pivot - 1 because SetNextEnemy already advanced the pivot, so that slot holds the
        // current enemy, and the drop item manager follows it.
        Transform target_t = m_fixedParallaxNode.GetTransformWithPivot(m_pivot - 1);
        if (m_dropItemManagerFollowTarget != null)
        {
            m_dropItemManagerFollowTarget.target = target_t;
            m_dropItemManagerFollowTarget.enabled = true;
        }
        if (m_characterUI != null)
        {
            m_characterUI.Clear();
            m_characterUI.ShowHpBar();
        }
        status = Status.Battle;
    }
    /// <summary>
    /// After a win, m_pivot decides what comes next. With AppearMonsterNumber 3, slots 0 to 2 hold
    /// monsters; after the third kill m_pivot is 3, which is not above 3, so the boss spawns at
    /// slot 3 and m_pivot becomes 4. After the boss, 3 &lt; 4 ends the run as a win.
    /// </summary>
    public void EndBattle(bool win)
    {
        if (m_unitUI != null)
        {
            m_unitUI.SetMode(UnitUI.Mode.None);
        }
        if (win)
        {
            if (m_towerData.AppearMonsterNumber < m_pivot)
            {
                GameOver(true);
            }
            else
            {
                SetNextEnemy();
                MoveForward();
            }
        }
        else
        {
            GameOver(false);
        }
    }

    Action m_talkFinishedCallback = null;
    public void StartTalk(Action finishedCallback)
    {
        talkIndex = 0;
        m_talkFinishedCallback = finishedCallback;

        if (m_characterUI != null)
        {
            m_characterUI.HideHpBar();
        }
        if (m_unitUI != null)
        {
            m_unitUI.HideHpBar();
        }

        showCharacterTalk();
    }
    public void EndTalk()
    {
        if (m_characterUI != null)
        {
            m_characterUI.HideSpeech();
        }
        if (m_unitUI != null)
        {
            m_unitUI.HideSpeech();
        }

        if (m_talkFinishedCallback != null)
        {
            m_talkFinishedCallback();
        }
    }

    /// <summary>
    /// Character and boss lines alternate with one-second gaps: character line i, then boss line i,
    /// then i increases. Lines come from one localized string split on '/', so character 'A/B' and
    /// boss 'X/Y' play A, X, B, Y. Invoke calls these methods by name, so renaming them breaks the
    /// chain.
    /// </summary>
    void showCharacterTalk()
    {
        if (m_towerData != null && m_characterUI != null)
        {
            var dialogues = LangPack.Get(isEnding ? m_towerData.EndCharacterDialogues : m_towerData.CharacterDialogues).Split('/');
            if (talkIndex < dialogues.Length)
            {
                m_characterUI.ShowSpeech(dialogues[talkIndex], () =>
                {
                    Invoke("showBossTalk", 1.0f);
                });
            }
            else
            {
                Debug.Log("Finished Talk");
                EndTalk();
            }
        }
    }
    void showBossTalk()
    {
        if (m_towerData != null && m_unitUI != null)
        {
            var dialogues = LangPack.Get(isEnding ? m_towerData.EndBossDialogues : m_towerData.BossDialogues).Split('/');
            if (talkIndex < dialogues.Length)
            {
                m_unitUI.ShowSpeech(dialogues[talkIndex], () =>
                {
                    ++talkIndex;
                    Invoke("showCharacterTalk", 1.0f);
                });
            }
            else
            {
                Debug.Log("Finished Talk");
                EndTalk();
            }
        }
    }

    /// <summary>
    /// Moves the enemy UI to slot m_pivot and shows the boss once m_pivot reaches
    /// AppearMonsterNumber, otherwise a regular monster for the stage level; then it advances
    /// m_pivot.
    /// </summary>
    void SetNextEnemy()
    {
        Transform target_t = null;
        if (m_fixedParallaxNode != null)
        {
            m_fixedParallaxNode.SetPivot(m_pivot);
            target_t = m_fixedParallaxNode.GetTransformWithPivot(m_pivot);
            if (m_unitFollowTarget != null)
            {
                m_unitFollowTarget.target = target_t;
                m_unitFollowTarget.enabled = true;
            }
        }

        if (m_unitUI != null && m_towerData != null)
        {
            if (target_t != null)
            {
                m_unitUI.cacheTransform.position = target_t.position;
            }

            UnitData unit_data = m_towerData.AppearMonsterNumber <= m_pivot ? m_towerData.GetBoss(m_stageLevel) : m_towerData.GetMonster(m_stageLevel);
            m_unitUI.Show(unit_data);
            m_unitUI.ResetInstance();

            if (OnChangeEnemy != null)
            {
                OnChangeEnemy(unit_data);
            }
        }

        ++m_pivot;
    }
    /// <summary>
    /// Walking phase; status Move keeps input off until the background's OnFinishedMove callback
    /// leads to the meeting.
    /// </summary>
    void MoveForward()
    {
        status = Status.Move;
        if (m_parallaxManager != null)
        {
            m_parallaxManager.Play(Lorneren.Direction.Left, false, 2);
        }
        if (m_characterUI != null)
        {
            m_characterUI.WalkAnimation();
        }
    }
    void MoveForwardWait()
    {
        status = Status.Wait;

        if (m_parallaxManager != null)
        {
            m_parallaxManager.Play(Lorneren.Direction.Left, true, 1);
        }
    }
}
