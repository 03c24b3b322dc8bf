/*
 * One page of the prologue: Show activates it, types the localized text keyed by Index and fades
 * its alpha tweens in, and Hide fades them back out. The callbacks fire when typing ends and when
 * the first tween finishes reversing.
 */
using UnityEngine;

public class PrologueLayer : RHMonoBehaviour {
    public int Index;

    public Typewriter m_typewriter;
    public TweenAlpha[] m_tweenAlphas;

    private System.Action m_finishedCallback;

    public void Show(System.Action finishedCallback) {
        m_finishedCallback = finishedCallback;

        cacheGameObject.SetActive(true);
        if(m_typewriter) {
            // The text key is "Prologue_" plus Index, e.g. Prologue_2, and the callback runs after
            // the last character is typed.
            m_typewriter.Show(LangPack.Get("Prologue_" + Index), () => {
                if(null != m_finishedCallback) m_finishedCallback();
            });
        }

        for(int i = 0; i < m_tweenAlphas.Length; i++) {
            m_tweenAlphas[i].PlayForward();
        }

    }

    public void Hide(System.Action finishedCallback) {
        for(int i = 0; i < m_tweenAlphas.Length; i++) {
            // Only the first tween carries the callback, so with an empty array it never runs.
            if(0 == i) m_tweenAlphas[i].AddOnFinished(new EventDelegate.Callback(() => {
                if(null != finishedCallback) finishedCallback();
            }));
            m_tweenAlphas[i].PlayReverse();
        }
    }
}
