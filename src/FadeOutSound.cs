/*
 * Lowers an AudioSource's volume by a fixed step every frame after Play and calls the callback
 * once it reaches zero. From full volume this takes 125 frames, so the length depends on frame
 * rate.
 */
using UnityEngine;

public class FadeOutSound : MonoBehaviour {

	private bool isPlay = false;
	private AudioSource m_audioSource;
	private System.Action m_finishedCallback;

	// Update is called once per frame
	void Update () {
		if(isPlay && m_audioSource) {
			m_audioSource.volume -= 0.008f;
			if(m_audioSource.volume <= 0) {
				isPlay = false;
				// The flag is cleared first, so the callback fires once per Play.
				if(m_finishedCallback != null) m_finishedCallback();
			}
		}
	}

	/// <summary>
	/// Starts the fade from the source's current volume, and a later call replaces the source and
	/// callback.
	/// </summary>
	public void Play(AudioSource source, System.Action finishedCallback) {
		isPlay = true;
		m_audioSource = source;
		m_finishedCallback = finishedCallback;
	}
}
