/*
 * Shows one reward's icon, name and amount. Reward types backed by a table take icon and name from
 * their table row. All other types use a generic icon and a localized name keyed by the enum name.
 * The icon scale comes from a static table indexed by type.
 */
using UnityEngine;

public class ShopInfoCell : RHMonoBehaviour
{
	public UISprite m_iconSprite;
	public UILabel m_nameLabel;
	public UILabel m_valueLabel;

	/// <summary>
	/// Indexed by (int)RewardType, so the entry order must follow the enum's numeric values. A type
	/// value of 9 or more throws IndexOutOfRangeException in Show.
	/// </summary>
	static Vector3[] m_iconScales = new Vector3[]
	{
		new Vector3(1.8f, 1.8f),		// Box
		new Vector3(1.8f, 1.8f),		// CUBE
		Vector3.one,					// GOLD
		Vector3.one,					// CASH
		new Vector3(0.8f, 0.8f),		// MATERIAL
		Vector3.one,					// ITEM
		new Vector3(1.2f, 1.2f),		// POTION
		Vector3.one,					// ENERGY
		Vector3.one						// ATTENDANCE_ICON
	};

	public void Show(RewardType type, int id, int value)
	{
		//BOX, CUBE, GOLD, DIA, MATERIAL, ITEM
		string iconFileName = string.Empty;
		string name = string.Empty;
		switch (type)
		{
		case RewardType.Box:
			{
				// id must exist in the table, or reading the row's properties fails.
				BoxData data = BoxTable.GetData(id);
				iconFileName = data.IconFileName;
				name = data.name;
			}
			break;
		case RewardType.Material:
			{
				MaterialData data = MaterialTable.GetData(id);
				iconFileName = data.IconFileName;
				name = data.name;
			}
			break;
		case RewardType.Item:
			{
				ItemData data = ItemTable.GetData(id);
				iconFileName = data.IconFileName;
				name = data.name;
			}
			break;
		case RewardType.Potion:
			{
				PotionData data = PotionTable.GetData(id);
				iconFileName = data.IconFileName;
				name = data.name;
			}
			break;
		default:
			iconFileName = Util.GetRewardTypeIconFileName(type);
			// The localization key is the enum member's name.
			name = LangPack.Get(type.ToString());
			break;
		}

		if (m_iconSprite)
		{
			Util.SetUISpriteFileName(m_iconSprite, iconFileName);
			m_iconSprite.cachedTransform.localScale = m_iconScales[(int)type];
		}
		if (m_nameLabel)
		{
			m_nameLabel.text = name;
		}
		if (m_valueLabel)
		{
			m_valueLabel.text = string.Format("{0}", value);
		}
	}
}
