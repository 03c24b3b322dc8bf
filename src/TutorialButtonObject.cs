/*
 * One step of the button guide: Show with a text writes it into the caption, shows the guide and
 * keeps the callback that onClick runs once; Show without one only shows it again.
 */
using System;

public class TutorialButtonObject : RHMonoBehaviour
{
	public UILabel m_textLabel;

	Action m_callback;

	public void Show()
	{
		cacheGameObject.SetActive(true);
	}

	public void Show(string text, Action callback)
	{
		if (m_textLabel) m_textLabel.text = text;
		m_callback = callback;
		Show();
	}

	public void onClick()
	{
		cacheGameObject.SetActive(false);
		Action callback = m_callback;
		m_callback = null;
		if (callback != null) callback();
	}
}
