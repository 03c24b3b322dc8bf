/*
 * Holds a reward box: its table data, a unit or reward id, and how its reward is chosen. It
 * round-trips through a save dictionary and opens into at most one random reward. Opening picks a
 * drop table by reward type and counts quest and achievement progress. It then rolls one number
 * and walks the material, potion, item and wealth rate lists in that order, granting and showing
 * the first hit before returning.
 */
using System.Collections.Generic;

public class Box : Nullable
{
	private BoxData m_data;
	private int m_id;

	public Box(BoxData data, int id, BoxRewardType type = BoxRewardType.UnitDropRandom)
	{
		m_data = data;
		m_id = id;
		boxRewardType = type;
	}

	/// <summary>
	/// Reads back what GetSaveData writes. Numbers arrive as long, hence the double cast; a save
	/// without BoxRewardType opens as UnitDropRandom.
	/// </summary>
	public Box(Dictionary<string, object> dict)
	{
		int iBoxDataId = (int)(long)dict["ID"];
		m_id = (int)(long)dict["UnitID"];

		if (dict.ContainsKey("BoxRewardType"))
		{
			int iBoxRewardType = (int)(long)dict["BoxRewardType"];
			boxRewardType = (BoxRewardType)iBoxRewardType;
		}
		else
			boxRewardType = BoxRewardType.UnitDropRandom;

		m_data = BoxTable.GetData (iBoxDataId);
	}

	public BoxData Data
	{
		get
		{
			return m_data;
		}
	}
	
	public BoxRewardType boxRewardType { get; protected set; }

	public Dictionary<string, object> GetSaveData()
	{
		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict.Add ("ID", Data.id);
		dict.Add ("UnitID", m_id);
		dict.Add ("BoxRewardType", (int)boxRewardType);
		
		return dict;
	}

	/// <summary>
	/// UnitDropRandom uses the unit table and needs a positive id, and Fixed uses the box reward
	/// table. In any other case nothing is granted and no progress is counted.
	/// </summary>
	public void onReward()
	{
		DropEntity dropEntity = null;

		if (boxRewardType == BoxRewardType.UnitDropRandom && 0 < m_id)
			dropEntity = UnitTable.GetData(m_id);
		else if (boxRewardType == BoxRewardType.Fixed)
			dropEntity = BoxRewardTable.GetData(m_id);

		if(dropEntity != null)
		{
			if (Data)
				QuestManager.Instance.AddQuestValue(QuestType.BoxOpen, 1, Data.id);

			AchievementManager.Instance.AddAchievementValue(AchievementType.OpenBox, 1, 0);

			// One roll covers all four lists, whose rates act as consecutive slices of the range
			// from 0 to 1. Example: with material rates 0.2 and 0.1 and rand 0.25, the first rate
			// misses (0.25 is not below 0.2), leaving 0.05, so the second material is granted. If
			// every rate misses, nothing is given.
			float rand = UnityEngine.Random.Range(0f, 1f);

			if (dropEntity.BoxOpenMaterialRate != null)
			{
				for (int i = 0; i < dropEntity.BoxOpenMaterialRate.Length; ++i)
				{
					if (dropEntity.BoxOpenMaterialRate[i] > rand)
					{
						UnityEngine.Debug.Log(string.Format("\nAdd Material ID: {0}", dropEntity.BoxOpenMaterials[i]));
						InventoryManager.Instance.AddMaterial(dropEntity.BoxOpenMaterials[i], 1);

						UI_Singleton<BoxResultManager>.Instance.Show(RewardType.Material, Data.type, dropEntity.BoxOpenMaterials[i]);

						MaterialData materialData = MaterialTable.GetData(dropEntity.BoxOpenMaterials[i]);
						if (materialData && materialData.Important)
							UI_Singleton<GainEffectManager>.Instance.Show(materialData);
						return;
					}
					else
						rand -= dropEntity.BoxOpenMaterialRate[i];
				}
			}

			if (dropEntity.BoxOpenPotionRates != null)
			{
				for (int i = 0; i < dropEntity.BoxOpenPotionRates.Length; ++i)
				{
					if (dropEntity.BoxOpenPotionRates[i] > rand)
					{
						UnityEngine.Debug.Log(string.Format("\nAdd Potion ID: {0}", dropEntity.BoxOpenPotions[i]));
						PotionManager.Instance.AddPotion(dropEntity.BoxOpenPotions[i], 1);

						UI_Singleton<BoxResultManager>.Instance.Show(RewardType.Potion, Data.type, dropEntity.BoxOpenPotions[i]);

						PotionData potionData = PotionTable.GetData(dropEntity.BoxOpenPotions[i]);
						if (potionData && potionData.Important)
							UI_Singleton<GainEffectManager>.Instance.Show(potionData);
						return;
					}
					else
						rand -= dropEntity.BoxOpenPotionRates[i];
				}
			}

			// The item list is also skipped when its id array is null.
			if (dropEntity.BoxOpenItemRates != null && dropEntity.BoxOpenItems != null)
			{
				for (int i = 0; i < dropEntity.BoxOpenItemRates.Length; ++i)
				{
					if (dropEntity.BoxOpenItemRates[i] > rand)
					{
						UnityEngine.Debug.Log(string.Format("\nAdd Item ID: {0}", dropEntity.BoxOpenItems[i]));
						ItemManager.Instance.AddItem(dropEntity.BoxOpenItems[i], 1);

						UI_Singleton<BoxResultManager>.Instance.Show(RewardType.Item, Data.type, dropEntity.BoxOpenItems[i]);

						ItemData itemData = ItemTable.GetData(dropEntity.BoxOpenItems[i]);
						if (itemData && itemData.Important)
							UI_Singleton<GainEffectManager>.Instance.Show(itemData);
						return;
					}
					else
						rand -= dropEntity.BoxOpenItemRates[i];
				}
			}

			if (dropEntity.BoxOpenWealthRates != null)
			{
				for (int i = 0; i < dropEntity.BoxOpenWealthRates.Length; ++i)
				{
					if (dropEntity.BoxOpenWealthRates[i] > rand)
					{
						// The index picks the currency (0 gold, 1 cash shown as diamonds, 2 tower
						// tickets), and the amount is drawn between that index's min and max
						// values.
						var reward = UnityEngine.Random.Range(dropEntity.BoxOpenWealthMinValues[i], dropEntity.BoxOpenWealthMaxValues[i]);
						if (i == 0)
						{
							UnityEngine.Debug.Log(string.Format("Get Reward Gold: {0}", reward));
							Wealth.Instance.AddGold(reward);

							UI_Singleton<BoxResultManager>.Instance.Show(RewardType.Gold, Data.type, reward);
						}
						else if (i == 1)
						{
							UnityEngine.Debug.Log(string.Format("Get Reward Cash: {0}", reward));
							Wealth.Instance.AddCash(reward);

							UI_Singleton<BoxResultManager>.Instance.Show(RewardType.Diamond, Data.type, reward);
						}
						else if (i == 2)
						{
                            UnityEngine.Debug.Log(string.Format("Get Reward Ticket: {0}", reward));
                            Wealth.Instance.AddTowerTicket(reward);

                            UI_Singleton<BoxResultManager>.Instance.Show(RewardType.TowerTicket, Data.type, reward);
                        }

						return;
					}
					else
						rand -= dropEntity.BoxOpenWealthRates[i];
				}
			}
		}

    }
}
