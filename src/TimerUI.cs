/*
 * A countdown shown in a label. startTimer counts down from a number of seconds, or asks a
 * delegate for the remaining seconds every interval; at zero it stops and calls the finished
 * callback. Mode Real counts unscaled time. TextType picks the label format.
 */
using System;
using UnityEngine;

public class TimerUI : RHMonoBehaviour
{
	public enum Mode { Normal, Real }
	public enum TextType { SS, MMSS, HHMMSS }

	public UILabel m_timerLabel;

	Mode m_mode = Mode.Normal;
	TextType m_textType = TextType.SS;
	Action m_finishedCallback;
	Func<float, long> m_timeDelegate;
	float m_remain;
	float m_interval = 1f;
	float m_elapsed;

	public bool isPlay { get; private set; }

	public void SetMode(Mode mode) { m_mode = mode; }

	public void setTextType(TextType type) { m_textType = type; }

	public void setFinishedCallback(Action callback) { m_finishedCallback = callback; }

	public void startTimer(float seconds, float interval)
	{
		m_timeDelegate = null;
		m_remain = seconds;
		Begin(interval);
	}

	public void startTimer(Func<float, long> timeDelegate, float interval)
	{
		m_timeDelegate = timeDelegate;
		m_remain = timeDelegate(0f);
		Begin(interval);
	}

	public void stopTimer() { isPlay = false; }

	public void Reset()
	{
		isPlay = false;
		m_elapsed = 0;
		m_remain = 0;
	}

	void Begin(float interval)
	{
		m_interval = Mathf.Max(0.01f, interval);
		m_elapsed = 0;
		isPlay = true;
		ShowText();
	}

	void Update()
	{
		if (!isPlay) return;
		m_elapsed += m_mode == Mode.Real ? Time.unscaledDeltaTime : Time.deltaTime;
		while (isPlay && m_elapsed >= m_interval)
		{
			m_elapsed -= m_interval;
			m_remain = m_timeDelegate != null ? m_timeDelegate(m_interval) : m_remain - m_interval;
			ShowText();
			if (m_remain <= 0)
			{
				isPlay = false;
				if (m_finishedCallback != null) m_finishedCallback();
			}
		}
	}

	void ShowText()
	{
		if (!m_timerLabel) return;
		TimeSpan t = TimeSpan.FromSeconds(Math.Max(0, Math.Ceiling(m_remain)));
		switch (m_textType)
		{
			case TextType.MMSS: m_timerLabel.text = string.Format("{0:00}:{1:00}", (int)t.TotalMinutes, t.Seconds); break;
			case TextType.HHMMSS: m_timerLabel.text = string.Format("{0:00}:{1:00}:{2:00}", (int)t.TotalHours, t.Minutes, t.Seconds); break;
			default: m_timerLabel.text = string.Format("{0}", (long)t.TotalSeconds); break;
		}
	}
}
