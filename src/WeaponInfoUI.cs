/*
 * A weapon's card: icon, name, grade, attack (range for a weapon not yet made, the rolled value
 * and enchant for one that is), its skills and its collection and +20 enchant buffs.
 */
using UnityEngine;

public class WeaponInfoUI : MonoBehaviour
{
	public UISprite m_iconSprite;
	public UILabel m_nameLabel;
	public UILabel m_gradeLabel;
	public UILabel m_attackValueLabel;
	public UILabel m_enchantLabel;
	public UILabel m_skillLabel;
	public UILabel m_collectBuffLabel;
	public UILabel m_enchantBuffLabel;

	public void Show(WeaponData data)
	{
		if (null == data) return;
		ShowCommon(data);
		Set(m_attackValueLabel, string.Format("{0}~{1}", data.MinAttack, data.MaxAttack));
		Set(m_enchantLabel, "");
		Set(m_skillLabel, "");
	}

	public void Show(Weapon weapon)
	{
		if (!weapon) return;
		ShowCommon(weapon.WeaponData);
		Set(m_attackValueLabel, string.Format("{0}", weapon.Attack));
		Set(m_enchantLabel, 0 < weapon.Enchant ? string.Format("+{0}", weapon.Enchant) : "");
		string skills = "";
		for (int i = 0; i < weapon.Skills.Count; i++)
		{
			skills += (0 < i ? "\n" : "") + weapon.GetSkillDesc(i);
		}
		Set(m_skillLabel, skills);
	}

	void ShowCommon(WeaponData data)
	{
		if (m_iconSprite) m_iconSprite.spriteName = data.IconFileName;
		Set(m_nameLabel, data.name);
		Set(m_gradeLabel, string.Format("{0}", data.Grade));
		Set(m_collectBuffLabel, data.GetCollectBuffDesc());
		Set(m_enchantBuffLabel, data.Get20EnchantBuffDesc());
	}

	static void Set(UILabel label, string text)
	{
		if (label) label.text = text ?? "";
	}
}
