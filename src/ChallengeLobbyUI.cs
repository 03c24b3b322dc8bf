/*
 * Runs the tower challenge HUD. Awake gives the attack and defence buttons their cooldown delays.
 * Each button press raises OnAttack or OnDefence and turns off auto battle. It also subscribes to
 * the ChallengeLayer's events. A tower start slides the panels in, and an enemy change updates the
 * enemy status. A regular enemy is fought at once. A boss hides the HUD, may run a talk, then
 * plays the fight effect before showing the HUD and starting the battle. The boss branch reads
 * m_towerData, which SetTowerData supplies.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public class ChallengeLobbyUI : UI_Singleton<ChallengeLobbyUI> {
    /// <summary>
    /// Cooldown in seconds between attack presses.
    /// </summary>
    private const float DEFAULT_ATTACK_SPEED = 0.2f;
    private const float DEFAULT_DEFENCE_SPEED = 2.5f;
    /// <summary>
    /// The defence delay is the default minus the character's attack speed, but never below this
    /// floor.
    /// </summary>
    private const float MIN_DEFENCE_SPEED = 1f;

    public TowerActionButton m_attackButton;
    public TowerActionButton m_defecneButton;

	public ChallengeLayer m_challengeLayer;
    public DropItemListUI m_dropItemListUI;

	public UILabel m_titleLabel;

    public TweenPosition[] m_uiTweenPositions;

    [Header("Status UI")]
    public SimpleStatusUI m_characterStatusUI;
	public SimpleStatusUI m_enemyStatusUI;

    [Header("Effect")]
    public SkeletonAnimation m_fightSpine;

    [Header("AutoBattle")]
    public dhUIButton m_autoBattleButton;

	private TowerData m_towerData;

    public event System.Action OnAttack;
    public event System.Action OnDefence;

	private void Awake(){
        if (m_attackButton)
        {
            m_attackButton.delay = DEFAULT_ATTACK_SPEED;
            m_attackButton.OnClick = () =>
            {
                // The waiting animation shows only during Battle status; the event is raised in
                // any status.
                if (ChallengeLayer.Status.Battle == m_challengeLayer.status)
                {
                    // 딜레이가 있던 공격은 기다리는 애니메이션을 보여준다.
                    m_attackButton.ShowDelayAnimation();
                }

                if (null != OnAttack) OnAttack();


                // A manual press takes over from auto battle, and the button is updated to match.
                if (SMUser.Instance.TowerAutoBattle)
                {
                    SMUser.Instance.TowerAutoBattle = false;
                    updateTowerAutoButton();
                }
            };
        }

        if (m_defecneButton)
        {
            // For example, attack speed 0.5 gives 2.0 s, while attack speed 2 gives 0.5 s, which
            // is clamped to 1 s.
            m_defecneButton.delay = Mathf.Max(MIN_DEFENCE_SPEED, DEFAULT_DEFENCE_SPEED - SMUser.Instance.EquipCharacter.AttackSpeed);
            Debug.Log(string.Format("m_defecneButton.delay {0}", m_defecneButton.delay));
            m_defecneButton.OnClick = () =>
            {
                if (ChallengeLayer.Status.Battle == m_challengeLayer.status)
                {
                    // 딜레이가 있던 공격은 기다리는 애니메이션을 보여준다.
                    m_defecneButton.ShowDelayAnimation();
                }

                if (null != OnDefence) OnDefence();

                if (SMUser.Instance.TowerAutoBattle)
                {
                    SMUser.Instance.TowerAutoBattle = false;
                    updateTowerAutoButton();
                }
            };
        }

        if (m_challengeLayer)
        {
            m_challengeLayer.OnChangeEnemy += M_challengeLayer_OnChangeEnemy;
            m_challengeLayer.OnStartTower += M_challengeLayer_OnStartTower;
            m_challengeLayer.OnMeet += M_challengeLayer_OnMeet;
        }
    }

    private void M_challengeLayer_OnMeet()
    {
        if (m_challengeLayer)
        {
            if (m_challengeLayer.m_unitUI.unit.UnitData.type != UnitData.Type.Boss)
            {
                // Regular enemies go straight into battle without hiding the HUD.
                m_challengeLayer.StartBattle();
            }
            else
            {
                Hide();

                // An enter value above 1 skips the boss talk. After the talk, EnterTower is called
                // with 2, and that value is what this check compares against.
                if (m_towerData && 1 < SMUser.Instance.GetTowerEnter(m_towerData.id))
                {
                    ShowFightEffect(() =>
                    {
                        Show();
                        m_challengeLayer.StartBattle();
                    });
                }
                else
                {
                    m_challengeLayer.StartTalk(() =>
                    {
                        SMUser.Instance.EnterTower(m_towerData.id, 2);

                        ShowFightEffect(() =>
                        {
                            Show();
                            m_challengeLayer.StartBattle();
                        });
                    });
                }
            }
        }
    }

    private void M_challengeLayer_OnStartTower()
    {
        Show();
    }

    private void M_challengeLayer_OnChangeEnemy(UnitData obj)
    {
        if (obj)
        {
            if (m_enemyStatusUI)
            {
                m_enemyStatusUI.Show(obj);
            }

            if (obj.type == UnitData.Type.Boss)
            {
                Debug.Log("Boss");
            }
        }
    }

    public void SetTowerData(TowerData towerData, StageLevel level)
    {
        m_towerData = towerData;

        if (m_dropItemListUI)
        {
            m_dropItemListUI.Show(towerData, level);
        }
        if (m_titleLabel)
        {
            m_titleLabel.text = towerData.name;
        }

        if (m_characterStatusUI) {
            // The player's panel shows a fixed name, the HP, the attack truncated to int, and the
            // description of the weapon's first skill.
            m_characterStatusUI.Show("KAZUYA", SMUser.Instance.EquipCharacter.HP, (int)SMUser.Instance.EquipCharacter.Attack, 0, SMUser.Instance.EquipCharacter.equipWeapon.GetSkillDesc(0));
        }
    }

    public void Show()
    {
        for (int i = 0; i < m_uiTweenPositions.Length; i++)
        {
            // Playing forward slides the panels in; Hide plays the same tweens in reverse.
            m_uiTweenPositions[i].PlayForward();
        }

        // Each show syncs the auto-battle button with the stored flag.
        updateTowerAutoButton();
    }
    public void Hide()
    {
        for (int i = 0; i < m_uiTweenPositions.Length; i++)
        {
            m_uiTweenPositions[i].PlayReverse();
        }
    }

    private void updateTowerAutoButton()
    {
        if (m_autoBattleButton)
        {
            m_autoBattleButton.Enabled = SMUser.Instance.TowerAutoBattle;
        }
    }

    public void ShowFightEffect(System.Action finishedCallback)
    {
        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "prologue_sword");

        if (m_fightSpine)
        {
            m_fightSpine.gameObject.SetActive(true);
            m_fightSpine.Initialize(true);
            m_fightSpine.state.SetAnimation(0, "animation", false);
            m_fightSpine.state.Complete += delegate (Spine.TrackEntry trackEntry)
            {
                // The effect object is hidden once the animation ends, before the callback resumes
                // the flow.
                m_fightSpine.gameObject.SetActive(false);

                if (null != finishedCallback)
                    finishedCallback();
            };
        }
    }

    public void onClickBack()
    {
        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, SoundManager.effectSoundName.btn_main.ToString());

        CommonYesNoPopupData data = new CommonYesNoPopupData(LangPack.Get("TowerEndPopupDesc"), 
            "YES", "NO");
        PopupUI.ShowPopup(PopupType.CommonYesNoPopup, data, () =>
        {
            // Only the YES choice leaves for the lobby; NO closes the popup with no action.
            SceneTransitionManager.Instance.Show(SceneTransitionManager.Scene.Lobby);
        }, null);
    }

    public void onClickAutoBattle()
    {
        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "in_item");

        // The flag lives on the user, so the buttons' auto-off and this toggle share one state.
        SMUser.Instance.TowerAutoBattle = !SMUser.Instance.TowerAutoBattle;

        updateTowerAutoButton();
    }
}
