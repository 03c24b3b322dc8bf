/*
 * Plays a short pulse: Show snaps the scale to 0.1 below `over` and tweens up to `over` in 0.1
 * seconds, and the finished handler set in Start then plays the tween back down. isForward keeps
 * the reverse finish from starting another reverse.
 */
using UnityEngine;

public class ScaleObject : RHMonoBehaviour {

	public TweenScale m_tweenScale;
	public Vector3 over = new Vector3(1.05f, 1.05f);


	private bool isForward = true;
	// Use this for initialization
	void Start () {
		if(m_tweenScale) {
			m_tweenScale.AddOnFinished(new EventDelegate.Callback(()=> {
				if(isForward) {
					Hide();
				}
			}));
		}
	}
	
	public void Show() {
		isForward = true;
		// With the default over of 1.05, this starts at 0.95.
		this.cacheTransform.localScale = new Vector3(over.x - 0.1f, over.y - 0.1f);
		if(m_tweenScale) {
			m_tweenScale.from = this.cacheTransform.localScale;
			m_tweenScale.to = over;
			m_tweenScale.duration = 0.1f;
			m_tweenScale.PlayForward();
		}
	}

	public void Hide() {
		isForward = false;
		if(m_tweenScale) {
			m_tweenScale.PlayReverse();
		}
	}
}
