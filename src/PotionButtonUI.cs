/*
 * Drives one potion button: it mirrors a Potion's count, its in-use animation and its auto flag,
 * and counts down the potion's remaining effect time through a TimerUI. Init binds the potion and
 * resumes a timer that is still running. Timer ticks reduce elapsedTime, and when Update finds it
 * at zero, endPotion ends the effect and, with auto on, uses the next potion at once. Clicks use a
 * potion or toggle auto. When the stock is empty, a popup leads to the shop, and closing the shop
 * refreshes this button.
 */
using UnityEngine;

public class PotionButtonUI : MonoBehaviour {
    /// <summary>
    /// Potion shown by this button; it stays null until Init, and Update and the handlers skip
    /// their potion work while it is null.
    /// </summary>
    Potion m_item;
    public UILabel m_valueLabel;

    public UILabel m_nameLabel;
    public Spine.Unity.SkeletonAnimation m_spine;
    public Spine.Unity.SkeletonAnimation m_autoSpine;
    public TimerUI m_timerUI;

    public Potion item { get { return m_item; } }

    // Use this for initialization
    public void Init( Potion item ) {
        m_item = item;
        if ( null != item ) {
            if ( m_nameLabel ) {
                m_nameLabel.text = item.Data.name;
            }

            // A positive elapsedTime means an effect is still running, so the countdown restarts
            // from the stored value instead of waiting for a new use.
            if ( 0 < m_item.elapsedTime && m_timerUI ) {
                m_timerUI.Reset();
                m_timerUI.startTimer( TimeDelegate, 1.0f );
            }
        }

        Refresh();
    }

    /// <summary>
    /// Timer tick: subtracts the tick interval from the potion's remaining time and returns it
    /// truncated to whole seconds for display; for example, 3.5 minus 1.0 gives 2.
    /// </summary>
    private long TimeDelegate( float dt ) {
        m_item.elapsedTime -= dt;

        return (long)m_item.elapsedTime;
    }

    public void OnChangeLang() {
        if ( m_nameLabel && null != m_item ) {
            m_nameLabel.text = m_item.Data.name;
        }
    }

	// Use this for initialization
	void Start () {
        if ( m_timerUI ) {
            m_timerUI.setTextType( TimerUI.TextType.MMSS );
            m_timerUI.setFinishedCallback( delegate() {
                endPotion();
            } );
        }
	}
	
	// Update is called once per frame
	void Update () {
        if ( null != m_item ) {
            if ( m_item.auto || m_item.isUse ) {
                if ( 0.0f >= m_item.elapsedTime ) {
                    endPotion();
                }
            }
        }
	}

    /// <summary>
    /// Ends the effect, sets the timer text to a dash, and with auto on chains straight into the
    /// next use. ItemUse releases auto when that use fails, so an empty stock stops the chain.
    /// </summary>
    void endPotion() {
        m_item.End();
        if ( m_timerUI ) {
            m_timerUI.stopTimer();

            m_timerUI.m_timerLabel.text = "-";
        }

        if( m_item.auto ) {
            ItemUse();
        }

        Refresh();
    }

    public void Refresh() {
        refreshPotion();
        refreshAuto();
    }

    void refreshPotion() {
        if( null != m_item ) {
            if ( m_valueLabel ) {
                m_valueLabel.text = string.Format( "{0}", m_item.count );
            }

            if ( m_spine ) {
                m_spine.initialSkinName = m_item.Data.Skin;
                m_spine.Initialize( true );

                m_spine.state.SetAnimation( 0, m_item.isUse ? string.Format( "auto_{0}", item.Data.Skin ) : "default", true );
            }
        }
    }

    void refreshAuto() {
        if ( null != m_item && m_autoSpine ) {
            m_autoSpine.initialSkinName = m_item.auto ? "on" : "off";
            m_autoSpine.Initialize( true );

            m_autoSpine.state.SetAnimation( 0, "animation", true );
        }
    }

    public void Auto() {
        if ( null != m_item ) {
            m_item.Auto();

            refreshAuto();
        }
    }

    public void ReleaseAuto() {
        if ( null != m_item ) {
            m_item.ReleaseAuto();

            refreshAuto();
        }
    }

    /// <summary>
    /// Use() decides success. On success the countdown restarts from the potion's new elapsedTime;
    /// on failure auto is switched off, so the end of an effect does not keep retrying.
    /// </summary>
    public void ItemUse() {
        if ( null != m_item && m_item.Use() ) {
            SoundManager.instance.PlaySound( SoundManager.SoundType.effect, SoundManager.effectSoundName.use_item.ToString(), false );

            if ( m_timerUI ) {
                m_timerUI.Reset();
                m_timerUI.startTimer( TimeDelegate, 1.0f );
            }
        } else {
            ReleaseAuto();
        }
    }

    void showLackPotionPopup() {
        SoundManager.instance.PlaySound( SoundManager.SoundType.effect, "btn_fail", false );

        ShopInducePopupData data = new ShopInducePopupData(
            "WARNING",
            LangPack.Get( "LackPotion" )
        );

        // Confirming the popup opens the shop on its item tab. When that shop is destroyed, this
        // button refreshes its count and the user-level shop popup is released.
        PopupUI.ShowPopup( PopupType.ShopInducePopup, data, delegate() {
            ShopPopupData sData = new ShopPopupData( ShopPopup.ShopTabMenu.Item );

            PopupUI ui = SMUser.Instance.ShowShopPopup( sData );

            ui.onDestoryCallback = delegate() {
                Refresh();
                SMUser.Instance.DestoryShopPopup();
            };
        }, null );
    }

    public void onClick() {
        if ( null != m_item ) {
            Debug.Log( m_item.Data.name );

            if ( 0 < m_item.count ) {
                SoundManager.instance.PlaySound( SoundManager.SoundType.effect, SoundManager.effectSoundName.btn_main.ToString(), false );

                // A click while the potion is already active is ignored, so effects do not stack
                // through this button.
                if ( !m_item.isUse ) {
                    //use
                    ItemUse();

                    refreshPotion();
                }
            } else {
                showLackPotionPopup();
            }
        }
    }

    public void onClickAuto() {
        SoundManager.instance.PlaySound( SoundManager.SoundType.effect, SoundManager.effectSoundName.btn_main.ToString(), false );

        if ( null != m_item ) {
            if ( m_item.auto ) {
                ReleaseAuto();
            } else {
                if ( 0 < m_item.count ) {
                    Auto();
                } else {
                    showLackPotionPopup();
                }
            }

            refreshAuto();
        }
    }
}
