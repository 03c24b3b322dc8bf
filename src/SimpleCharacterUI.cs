/*
 * Displays a character preview from its AwakenData: it loads the Spine skeleton for the model,
 * applies the skin, loops idle, can darken the skeleton, shows an aura when one is named, and
 * fills the name and description labels. SetWeapon replaces the sprite on the weapon slot,
 * SetDepth orders aura and body, and AttackAnimation plays one attack before returning to idle.
 */
using UnityEngine;

public class SimpleCharacterUI : MonoBehaviour {
    public Spine.Unity.SkeletonAnimation m_spine;
    public Spine.Unity.SkeletonAnimation m_auraSpine;
    public Spine.Unity.Modules.SpriteAttacher m_spriteAttacher;

    public UILabel m_nameLabel;
    public UILabel m_descLabel;

    public void SetDepth( int depth ) {
        Util.SetSpineDepth( m_auraSpine, depth );
        // The body sits one depth above the aura, so the aura renders behind the character.
        Util.SetSpineDepth( m_spine, depth + 1 );
    }

    public void Show( Character character ) {
        Show( character.AwakenData );
    }

    public void Show( AwakenData awakenData, bool blackColor = false ) {
        if ( null != awakenData ) {
            if ( m_spine ) {
                // The skeleton is reloaded from Character/{Model}/skeleton_SkeletonData on every
                // Show, so switching characters swaps the whole skeleton, not only the skin.
                m_spine.skeletonDataAsset = ResourcesManager.LoadAsset<Spine.Unity.SkeletonDataAsset>( AssetManager.AssetBundleType.None, string.Format( "Character/{0}/skeleton_SkeletonData", awakenData.Model ) );

                m_spine.initialSkinName = awakenData.Skin;
                m_spine.Initialize( true );

                // Clearing the tracks first keeps an attack or earlier animation from carrying
                // over into the new character.
                m_spine.state.ClearTracks();
                m_spine.state.SetAnimation( 0, "idle", true );

                //black - will
                if ( blackColor ) {
                    m_spine.skeleton.SetColor( new Color( 0.2f, 0.2f, 0.2f ) );
                }
            }

            if ( m_auraSpine ) {
                // An aura name of one character or fewer hides the aura object.
                m_auraSpine.gameObject.SetActive( 1 < awakenData.Aura.Length );

                if ( 1 < awakenData.Aura.Length ) {
                    m_auraSpine.initialSkinName = awakenData.Aura;
                    m_auraSpine.Initialize( true );

                    m_auraSpine.state.SetAnimation( 0, "animation", true );
                }
            }

            if ( m_nameLabel ) {
                m_nameLabel.text = awakenData.name;
            }

            if ( m_descLabel ) {
                m_descLabel.text = awakenData.descript;
            }
        }
    }

    public void SetName( string s ) {
        if ( m_nameLabel ) {
            m_nameLabel.text = s;
        }
    }

    public void SetDesc( string s ) {
        if ( m_descLabel ) {
            m_descLabel.text = s;
        }
    }

    public void SetWeapon( int weaponID ) {
        if ( m_spriteAttacher ) {
            // Any earlier attacher is destroyed, and a fresh one is added to the body's GameObject
            // and bound to the slot named "weapon".
            Destroy( m_spriteAttacher );
        }

        if ( m_spine ) {
            m_spriteAttacher = m_spine.gameObject.AddComponent<Spine.Unity.Modules.SpriteAttacher>();
            m_spriteAttacher.slot = "weapon";
        }

        if ( m_spriteAttacher ) {
            // The sprite is loaded through Resources.Load by weapon id; for example, id 12 reads
            // UITexture/sword/sword_12.
            Sprite sprite = Resources.Load<Sprite>( string.Format( "UITexture/sword/sword_{0}", weaponID ) );
            m_spriteAttacher.sprite = sprite;
            m_spriteAttacher.Initialize( true );

            m_spriteAttacher.enabled = true;
        }
    }

    public void AttackAnimation() {
        if( m_spine ) {
            m_spine.state.SetAnimation( 0, "attack_1", false );
            // Idle is queued with no delay after the one-shot attack, so the character returns to
            // its loop.
            m_spine.state.AddAnimation( 0, "idle", true, 0.0f );
        }
    }
}
