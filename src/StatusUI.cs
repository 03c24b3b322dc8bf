/*
 * The character's stat sheet: attack, attack speed, critical rate, critical damage, HP and DPS.
 * The critical rate and damage are fractions, shown as percents. SelectAwaken adds the gain of an
 * awakening step beside each stat, or clears it for none.
 */
using UnityEngine;

public class StatusUI : MonoBehaviour
{
	public UILabel m_attackValueLabel;
	public UILabel m_attackSpeedValueLabel;
	public UILabel m_criticalRateValueLabel;
	public UILabel m_criticalDamageValueLabel;
	public UILabel m_hpValueLabel;
	public UILabel m_dpsValueLabel;

	public UILabel m_attackAddLabel;
	public UILabel m_attackSpeedAddLabel;
	public UILabel m_criticalRateAddLabel;
	public UILabel m_criticalDamageAddLabel;
	public UILabel m_hpAddLabel;

	public void Show(Character character)
	{
		if (!character) return;
		Set(m_attackValueLabel, string.Format("{0}", character.Attack));
		Set(m_attackSpeedValueLabel, string.Format("{0:0.##}", character.AttackSpeed));
		Set(m_criticalRateValueLabel, string.Format("{0:0.##}%", character.CriticalRate * 100f));
		Set(m_criticalDamageValueLabel, string.Format("{0:0.##}%", character.CriticalDamage * 100f));
		Set(m_hpValueLabel, string.Format("{0}", character.HP));
		Set(m_dpsValueLabel, string.Format("{0:0}", character.DPS));
	}

	public void SelectAwaken(AwakenData data)
	{
		bool show = null != data;
		Set(m_attackAddLabel, show ? string.Format("+{0}", data.Attack) : "");
		Set(m_attackSpeedAddLabel, show ? string.Format("+{0:0.##}", data.AttackSpeed) : "");
		Set(m_criticalRateAddLabel, show ? string.Format("+{0:0.##}%", data.CriticalRate * 100f) : "");
		Set(m_criticalDamageAddLabel, show ? string.Format("+{0:0.##}%", data.CriticalDamage * 100f) : "");
		Set(m_hpAddLabel, show ? string.Format("+{0}", data.HP) : "");
	}

	static void Set(UILabel label, string text)
	{
		if (label) label.text = text;
	}
}
