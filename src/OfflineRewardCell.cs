/*
 * Shows one offline reward as an icon and an amount. Show picks a sprite name from the reward
 * type, using table icons for boxes, items and potions, and applies a per-type scale from
 * OfflineRewardInfoTable.
 */
using UnityEngine;

public class OfflineRewardCell : RHMonoBehaviour
{
	public UISprite m_iconSprite;
	public UILabel m_valueLabel;

	public void Show(RewardType type, int id, int value)
	{
		// The default sprite name is the enum name, which Material and TowerTicket keep. Box, Item
		// and Potion read IconFileName straight from the table result, so the id must exist in
		// that table.
		string s = type.ToString();
		float scale = OfflineRewardInfoTable.GetIconScale(type);
		
		switch (type)
		{
		case RewardType.Gold:
			s = "gold";
			break;

		case RewardType.Diamond:
			s = "dia";
			break;

		case RewardType.Box:
			s = BoxTable.GetData(id).IconFileName;
			break;

		case RewardType.Material:
			break;

		case RewardType.Item:
			s = ItemTable.GetData(id).IconFileName;
			break;

		case RewardType.TowerTicket:
			break;

		case RewardType.Potion:
			s = PotionTable.GetData(id).IconFileName;
			break;
		}

		if (m_iconSprite)
		{
			Util.SetUISpriteFileName(m_iconSprite, s);
			m_iconSprite.cachedTransform.localScale = new Vector3(scale, scale);
		}
		if (m_valueLabel)
		{
			m_valueLabel.text = $"{value}";
		}
	}
}
