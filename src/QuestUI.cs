/*
 * Shows the current quest: its localized description with target name, progress and goal; a
 * preview of the first reward; and, once the quest is complete, a claim button carrying that
 * reward. Refresh reads everything from QuestManager and RewardPoolTable and switches between the
 * preview button and the claim button. Pressing and releasing the preview button shows and hides
 * the reward panel. Claiming calls QuestManager.OnReward and plays a one-shot effect.
 */
using UnityEngine;

public class QuestUI : UI_Singleton<QuestUI> {
    public UILabel m_descLabel;

    public dhUIButton m_onRewardButton;

    public GameObject m_viewRewardButtonObject;
    public GameObject m_contentObject;

    [Header( "Reward Effect" )]
    public Transform m_rewardStartTrans;
    public Spine.Unity.SkeletonAnimation m_effectSpine;

    [Header( "ViewReward" )]
    public GameObject m_viewRewardObject;
    public UISprite m_viewRewardIconSprite;
    public UILabel m_viewRewardValueLabel;
    public AlignTools m_viewRewardAlignTools;

    // Use this for initialization
    void Start () {
        Refresh();
	}

    public override void Refresh() {
        base.Refresh();

        // Completion picks the button: the preview button while the quest is unfinished, the claim
        // button once it is complete, never both.
        bool complete = QuestManager.Instance.isComplete;

        if ( m_viewRewardButtonObject ) {
            m_viewRewardButtonObject.SetActive( !complete );
        }

        if ( m_onRewardButton ) {
            m_onRewardButton.cacheGameObject.SetActive( complete );
        }

        if( complete ) {
            // The claim button's icon and value are filled only while it is visible.
            UpdateRewardButton();
        }

        if ( m_contentObject ) {
            m_contentObject.SetActive( null != QuestManager.Instance.CurrentQuestData );
        }

        if ( null != QuestManager.Instance.CurrentQuestData ) {
            if ( m_descLabel ) {
                //3번 UI 구조가 다른 항목 때문에 예외 처리
                if ( QuestType.TouchAttack == QuestManager.Instance.CurrentQuestData.QuestType ) {
                    m_descLabel.text = string.Format( LangPack.Get( string.Format( "Quest_{0}", QuestManager.Instance.CurrentQuestData.QuestType ) ), QuestManager.Instance.CurrentValue, QuestManager.Instance.CurrentQuestData.Goal );
                } else {
                    RHEntity entity = null;

                    // Each quest type reads its target id from a different table. Types not listed
                    // get no entity, so no name is inserted into their text.
                    switch ( QuestManager.Instance.CurrentQuestData.QuestType ) {
                        case QuestType.MakeWeapon:
                        case QuestType.EnchantWeapon:
                            entity = WeaponTable.GetData( QuestManager.Instance.CurrentQuestData.TargetID );
                            break;
                        case QuestType.UsePotion:
                            entity = PotionTable.GetData( QuestManager.Instance.CurrentQuestData.TargetID );
                            break;
                        case QuestType.KillUnit:
                            entity = UnitTable.GetData( QuestManager.Instance.CurrentQuestData.TargetID );
                            break;
                        case QuestType.TowerStart:
                        case QuestType.TowerClear:
                            entity = TowerTable.GetData( QuestManager.Instance.CurrentQuestData.TargetID );
                            break;
                        case QuestType.BoxOpen:
                            entity = BoxTable.GetData( QuestManager.Instance.CurrentQuestData.TargetID );
                            break;
                        default:
                            break;
                    }

                    // The LangPack key is built from the enum name; for example,
                    // QuestType.KillUnit reads "Quest_KillUnit".
                    m_descLabel.text = string.Format( LangPack.Get( string.Format( "Quest_{0}", QuestManager.Instance.CurrentQuestData.QuestType ) ), ( null != entity ) ? entity.name : string.Empty,
                        QuestManager.Instance.CurrentValue, QuestManager.Instance.CurrentQuestData.Goal );
                }
            }

            // Only the first entry of the pool's RewardTypes, RewardIds and RewardValues is shown,
            // so those arrays need at least one element.
            RewardPoolData rewardPoolData = RewardPoolTable.GetData( QuestManager.Instance.CurrentQuestData.RewardPoolID );

            if ( null != rewardPoolData && m_onRewardButton ) {
                Util.SetUISpriteFileName( m_viewRewardIconSprite, Util.GetRewardTypeIconFileName( rewardPoolData.RewardTypes[0], rewardPoolData.RewardIds[0] ) );

                if( m_viewRewardIconSprite ) {
                    // The preview icon uses the reward type's full scale, while the claim button's
                    // icon uses 0.7 of it.
                    m_viewRewardIconSprite.cachedTransform.localScale = Util.GetRewardTypeScale( rewardPoolData.RewardTypes[0] );
                }

                if( m_viewRewardValueLabel ) {
                    m_viewRewardValueLabel.text = string.Format( "{0}", rewardPoolData.RewardValues[0] );
                }

                if( m_viewRewardAlignTools ) {
                    m_viewRewardAlignTools.SetAllign();
                }
            }
        }
    }

    /// <summary>
    /// Puts the first reward's icon and value on the claim button. It does nothing without a
    /// current quest or a matching reward pool.
    /// </summary>
    public void UpdateRewardButton() {
        if ( null != QuestManager.Instance.CurrentQuestData ) {
            RewardPoolData rewardPoolData = RewardPoolTable.GetData( QuestManager.Instance.CurrentQuestData.RewardPoolID );

            if ( null != rewardPoolData && m_onRewardButton ) {
                Util.SetUISpriteFileName( m_onRewardButton.m_iconSprite, Util.GetRewardTypeIconFileName( rewardPoolData.RewardTypes[0], rewardPoolData.RewardIds[0] ) );

                if ( m_onRewardButton.m_iconSprite ) {
                    m_onRewardButton.m_iconSprite.cachedTransform.localScale = Util.GetRewardTypeScale( rewardPoolData.RewardTypes[0] ) * 0.7f;
                }

                m_onRewardButton.SetValue( string.Format( "{0}", rewardPoolData.RewardValues[0] ) );
            }
        }
    }

    /// <summary>
    /// The preview panel shows only while the button is held: press activates it and release hides
    /// it again.
    /// </summary>
    public void onPressViewReward() {
        SoundManager.instance.PlayUISound( SoundManager.SoundType.effect, SoundManager.effectSoundName.btn_main.ToString(), false );

        if( m_viewRewardObject ) {
            m_viewRewardObject.SetActive( true );
        }
    }

    public void onReleaseViewReward() {
        if ( m_viewRewardObject ) {
            m_viewRewardObject.SetActive( false );
        }
    }

    /// <summary>
    /// Grants the reward through QuestManager before the effect starts. Reinitializing the effect
    /// spine makes its non-looping animation start from the beginning on each claim.
    /// </summary>
    public void onClickOnReward() {
        SoundManager.instance.PlaySound( SoundManager.SoundType.effect, "get_gold", false );

        QuestManager.Instance.OnReward();

        if( m_effectSpine ) {
            m_effectSpine.gameObject.SetActive( true );

            m_effectSpine.Initialize( true );
            m_effectSpine.state.SetAnimation( 0, "animation", false );
        }
    }
}
