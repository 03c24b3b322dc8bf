/*
 * Button with a cooldown: ShowDelayAnimation shows a cover and fills a progress bar, and Update
 * drains it over `delay` seconds. Clicks reach OnClick only when no cooldown is running.
 */
using UnityEngine;

/// <summary>
/// Tower action button.
/// </summary>
public class TowerActionButton : RHMonoBehaviour {

	public enum Status
	{
		Delay,
		None
	}

	public UIProgressBar m_progressBar;
	public GameObject m_coverObject;

	public System.Action OnClick;

	[HideInInspector]
	public float delay = 1f;

	private Status m_status = Status.None;

	// Update is called once per frame
	void Update () {

		if(m_status == Status.Delay) {
			// Without a progress bar the status stays Delay, so clicks stay blocked.
			if(m_progressBar) {
				// Drains 1/delay per second, so delay 2 empties the bar in 2 seconds.
				m_progressBar.value -= (1.0f / delay) * Time.deltaTime;
				if(m_progressBar.value <= 0) {
					m_status = Status.None;
				}
			}
		}

	}

	public void ShowDelayAnimation() {

		m_status = Status.Delay;

		if(m_coverObject) m_coverObject.SetActive(true);
		if(m_progressBar) m_progressBar.value = 1.0f;

	}

	public void onClick() {
		// Clicks during the cooldown are dropped.
		if(m_status != Status.Delay) {
			if(null != OnClick) OnClick();
		}
	}



}
