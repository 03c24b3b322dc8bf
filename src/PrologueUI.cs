/*
 * Plays the opening story as a chain of layers: each layer is shown, then hidden, and the next one
 * is chosen by the finished layer's Index, with half-second pauses between steps. After the final
 * layer, the closing height tweens play and the background music fades. A tween callback then
 * shows the logo, and the end of the logo's fade-in leads to the lobby scene one second later.
 */
using UnityEngine;

public class PrologueUI : MonoBehaviour {
    public PrologueLayer[] m_layers;
    public TweenHeight[] m_lastTweenHeight;
    public FadeOutSound m_fadeOutSound;
    public TweenAlpha m_logoTweenAlpha;

    PrologueLayer m_selectLayer;


	// Use this for initialization
	void Start () {
        Invoke( "playStartSound", 0.5f );

        // The chain starts from the first layer, so m_layers must hold at least one entry.
        m_selectLayer = m_layers[0];

        Invoke( "next", 0.5f );
	}


    void playStartSound() {
        SoundManager.instance.PlaySound( SoundManager.SoundType.effect, "prologue_start", false );
    }

    //TweenHeightObject callback
    public void FinishedTweenHeight() {
        SoundManager.instance.PlaySound( SoundManager.SoundType.effect, "prologue_sword", false );

        Debug.Log( "FinishedTweenHeight" );

        if( m_logoTweenAlpha ) {
            m_logoTweenAlpha.gameObject.SetActive( true );
        }
    }

    //TweenAlpha callback
    public void FinishedLogoTweenAlpha() {
        Debug.Log( "FinishedLogoTweenAlpha" );

        Invoke( "goLobby", 1.0f );
    }

    void goLobby() {
        SceneTransitionManager.Instance.Show(
            SceneTransitionManager.Scene.Lobby,
            delegate() {
                //scene を あらかじめload해둔다.
                UnityEngine.SceneManagement.SceneManager.LoadScene( "Lobby" );

                SceneTransitionManager.Instance.Hide();
            },
            null,
			false
        );
    }

    void playLastAnimation() {
        for ( int i = 0; i < m_lastTweenHeight.Length; i++ ) {
            m_lastTweenHeight[i].PlayForward();
        }

        if ( m_fadeOutSound ) {
            m_fadeOutSound.Play( SoundManager.instance.bgmSource, delegate() {
                Debug.Log( "m_fadeOutSound finished" );
            } );
        }
    }

    void next() {
        if ( m_selectLayer ) {
            m_selectLayer.Show( delegate() {
                // An Index at or past the layer count marks the last layer; it stays on screen and
                // the ending animation follows instead of a hide.
                if ( m_selectLayer.Index >= m_layers.Length ) {
                    Debug.Log( "Last" );

                    Invoke( "playLastAnimation", 0.5f );
                } else {
                    Invoke( "selectLayerHide", 0.5f );
                }
            } );
        }
    }

    void selectLayerHide() {
        m_selectLayer.Hide( delegate() {
            if ( m_selectLayer.Index < m_layers.Length ) {
                // Index acts as the position of the next layer; for example, a layer with Index 2
                // is followed by m_layers[2].
                m_selectLayer = m_layers[m_selectLayer.Index];

                Invoke( "next", 0.5f );
            }
        } );
    }
}
