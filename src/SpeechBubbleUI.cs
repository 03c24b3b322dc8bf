/*
 * Shows the bubble and types text into it through a Typewriter, resetting the typewriter first so
 * each line starts fresh; finishedCallback goes straight to the typewriter.
 */
using UnityEngine;

public class SpeechBubbleUI : RHMonoBehaviour {
    public UILabel m_label;

    public Typewriter m_typewriter;

    public void Show( string t, System.Action finishedCallback ) {
        cacheGameObject.SetActive( true );

        if ( m_typewriter ) {
            m_typewriter.Reset();
            m_typewriter.Show( t, finishedCallback );
        }
    }

    public void Hide() {
        cacheGameObject.SetActive( false );
    }
}
