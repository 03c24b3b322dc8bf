/*
 * Plays a one-shot Spine animation at a touch point and deactivates when it completes; status lets
 * a pool tell shown instances from free ones.
 */
using UnityEngine;
using Spine.Unity;
using Spine;

public class TouchEffect : RHMonoBehaviour {
	public enum Status {
		Show,
		Hide
	}

	public SkeletonAnimation m_spine;

	public TouchEffect.Status status = TouchEffect.Status.Hide;

	public void Show(Vector3 pt) {
		status = TouchEffect.Status.Show;
		cacheGameObject.SetActive(true);

		// pt is a world position.
		cacheTransform.position = pt;


		if(m_spine) {
			m_spine.Initialize(true);
			m_spine.state.SetAnimation(0, "animation", false);
			m_spine.state.Complete += new Spine.AnimationState.TrackEntryDelegate(State_Complete);
		}
	}

	private void State_Complete (TrackEntry trackEntry)
	{
		cacheGameObject.SetActive(false);
		status = TouchEffect.Status.Hide;
	}
}
