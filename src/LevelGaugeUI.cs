/*
 * Shows a level number with a bar filled by the level's last digit, and a max state with a purple
 * bar.
 */
using UnityEngine;

public class LevelGaugeUI : MonoBehaviour {
	public UIProgressBar m_progressBar;
	public UILabel m_levelLabel;
	public UISprite m_gaugeSprite;

	public void Show(int level) {
		// Only the last digit fills the bar: level 23 shows 0.3, and any multiple of 10 shows an
		// empty bar.
		if(m_progressBar) m_progressBar.value = (level % 10) / 10f;
		// The bracketed hex code is NGUI color markup, and [-] ends the color.
		if(m_levelLabel) m_levelLabel.text = string.Format("LV.[03f496]{0}[-]", level);
	}

	public void Max() {
		if(m_progressBar) m_progressBar.value = 1f;
		if(m_levelLabel) m_levelLabel.text = "[ba7aff]MAX[-]";
		if(m_gaugeSprite) m_gaugeSprite.spriteName = "gauge_level_purple";
	}
}
