/*
 * Keeps potion counts in a dictionary keyed by potion id and stores them as an encrypted JSON list
 * in PlayerPrefs. Init builds one potion for each id from 1 up to but not including PotionID.Max,
 * and wires each potion's OnChange to raise OnChangePotion and save. LoadPotion resets and refills
 * those objects, creating unwired entries only for ids that Init did not make.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;
public class PotionManager : DH_Singleton<PotionManager> {

	public System.Action<int> OnChangePotion;

	
	public Dictionary<int, Potion> Potions = new Dictionary<int, Potion>();

	bool m_init = false;
	public void Init()
    {
		// Runs once; later calls leave the existing potions and their counts untouched.
		if (m_init == false)
		{
			m_init = true;
			//초기화
			Potions.Clear();

			//생성
			for (int i = 1; i < (int)PotionID.Max; i++)
			{
				Potion potion = new Potion(PotionTable.GetData(i), 0);
				// Only potions that pass the check get the change hook, but every id is added to
				// the dictionary.
				if (potion)
				{
					potion.OnChange = (Potion it) =>
					{
						if(null != OnChangePotion)
						{
							OnChangePotion(it.Data.id);
						}
						SavePotion();
                    };
				}

				Potions.Add(i, potion);
			}
		}
    }

	public void AddPotion(int id, int value)
	{
		if (Potions.ContainsKey (id)) 
		{
			Potions [id].Add(value);
		} 
		else 
		{
			Potions.Add (id, new Potion(PotionTable.GetData (id), value));
		}
		// OnChangePotion is raised and the set is saved here for both new and existing ids.
		if(null != OnChangePotion)
		{
			OnChangePotion(id);
		}
		SavePotion();
	}

	public Potion GetPotion(int id)
	{
		if (Potions.ContainsKey(id))
		{
			return Potions[id];
		}
		return null;
	}

	public Potion GetBoxDropRatePotion()
	{
		return GetPotion( (int)PotionID.BoxDropRate);
	}

	public Potion GetPotionWithSkillType(SkillType skillType)
	{
		// Returns the first potion in dictionary order whose data has the skill type, or null.
		foreach (KeyValuePair<int, Potion> pair in Potions)
		{
			if (pair.Value.Data.skillType == skillType)
			{
				return pair.Value;
			}
		}
		return null;
	}

	public void LoadPotion()
	{
		foreach (KeyValuePair<int, Potion> pair in Potions)
		{
			// Counts are cleared before loading so that saved counts replace, rather than add to,
			// the ones in memory.
			pair.Value.Clear();
		}

		string saveText = PlayerPrefs.GetString(Config.SAVE_POTION_KEY, string.Empty);
		if (0 < saveText.Length)
		{
			//decrypt
			saveText = Util.Decrypt(saveText);

			List<object> listData = Json.Deserialize(saveText) as List<object>;
			{
				foreach (Dictionary<string, object> data in listData)
				{
					int id = (int)(long)data["ID"];
					int count = (int)(long)data["Count"];
					if (Potions.ContainsKey(id))
                    {
						Potions[id].Add(count);
                    }
                    else
                    {
						Potions.Add(id, new Potion(PotionTable.GetData(id), count));
					}
				}
			}
		}
	}

	public void SavePotion()
	{
		List<Dictionary<string, object>> saveDatas = new List<Dictionary<string, object>>();
		foreach(KeyValuePair<int, Potion> pair in Potions)
		{
			saveDatas.Add(pair.Value.GetSaveData());
		}

		string text = Json.Serialize(saveDatas);
		PlayerPrefs.SetString(Config.SAVE_POTION_KEY, Util.Encrypt(text));
	}
}
