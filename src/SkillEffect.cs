/*
 * Pooled skill effect: Show activates it and plays a particle system, a Spine animation or both,
 * and each one hides the effect when done and calls the finished callback. Status Cache marks an
 * instance free for reuse.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using Spine;

public class SkillEffect : RHMonoBehaviour {
	public enum Status
	{
		Show,
		Cache
	}

	public ParticleSystem m_particle;
	public SkeletonAnimation m_spine;

	public int SkillID;

	public Vector3 StartPosition = Vector3.zero;

	private System.Action m_finishedCallback;

	private Status m_status = Status.Cache;
	public Status status { get { return m_status; } }

	public void Show(System.Action finishedCallback = null) {
		m_status = Status.Show;
		m_finishedCallback = finishedCallback;

		this.cacheGameObject.SetActive(true);

		if(m_particle) {
			m_particle.Play();
			// The particle path waits for the main module's duration and then hides the effect.
			StartCoroutine(finish(m_particle.main.duration));
		}

		if(m_spine) {
			m_spine.Initialize(true);
			// The Spine path plays the one-shot "animation" on track 0 and hides on its Complete
			// event.
			m_spine.state.SetAnimation(0, "animation", false);
			m_spine.state.Complete += new Spine.AnimationState.TrackEntryDelegate((trackEntry) => {
				this.Hide();
				if(finishedCallback != null) finishedCallback();
			});
		}
	}

	IEnumerator finish(float duration) {
		yield return new WaitForSeconds(duration);
		this.Hide();
		if(m_finishedCallback != null) m_finishedCallback();
	}

	public void Hide() {
		m_status = Status.Cache;
		this.cacheGameObject.SetActive(false);
	}
}
