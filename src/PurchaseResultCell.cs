/*
 * Shows one purchase result: a box as a looping spine animation skinned by box type, and any other
 * reward as an icon sprite, each with its amount. Show(PurchaseResult) looks up the reward's table
 * row by ID and routes it to the matching overload. An unknown ID or any other reward type changes
 * nothing.
 */
using UnityEngine;

public class PurchaseResultCell : RHMonoBehaviour {

	public Spine.Unity.SkeletonAnimation m_boxSpine;
	public UISprite m_iconSprite;
	public UILabel m_valueLabel;

	public void Show(BoxData data, int value)
	{
		if (m_boxSpine)
		{
			m_boxSpine.gameObject.SetActive(true);
			// The skin name is the lower-cased box type name. It is set before Initialize so that
			// the reinitialized skeleton uses it.
			m_boxSpine.initialSkinName = data.type.ToString().ToLower();
			m_boxSpine.Initialize(true);
			m_boxSpine.state.SetAnimation(0, "idle", true);
		}
		if (m_valueLabel)
		{
			m_valueLabel.text = $"{value}";
		}
	}
	public void Show(string iconFileName, int value)
	{
		if (m_iconSprite)
		{
			m_iconSprite.cachedGameObject.SetActive(true);
			m_iconSprite.spriteName = iconFileName;
		}
		if (m_valueLabel)
		{
			m_valueLabel.text = $"{value}";
		}
	}

	public void Show(PurchaseResult result)
	{
		if (result.RewardType == RewardType.Box)
		{
			BoxData data = BoxTable.GetData(result.ID);
			
			if (data)
			{
				Show(data, result.Value);
			}
		}
		else if (result.RewardType == RewardType.Item)
		{
			ItemData data = ItemTable.GetData(result.ID);

			if (data)
			{
				// Items use ImageFileName, while potions and materials use IconFileName.
				Show(data.ImageFileName, result.Value);
			}
		}
		else if (result.RewardType == RewardType.Potion)
		{
			PotionData data = PotionTable.GetData(result.ID);
			
			if (data)
			{
				Show(data.IconFileName, result.Value);
			}
		}
		else if (result.RewardType == RewardType.Material)
		{
			MaterialData data = MaterialTable.GetData(result.ID);
			
			if (data)
			{
				Show(data.IconFileName, result.Value);
			}
		}
	}
}
