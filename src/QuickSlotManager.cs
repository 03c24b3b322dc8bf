/*
 * Maps quick slot indexes to owned weapons and stores them as an encrypted JSON list of slot index
 * and weapon key. Loading resolves keys through InventoryManager.GetWeapon, so weapons must be
 * loaded first, and a slot whose weapon is not found is dropped. Each slot change raises
 * OnChangeSlot and saves.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;

public class QuickSlotManager : DH_Singleton<QuickSlotManager>
{
	bool m_init = false;
	public void Init()
	{
		// Only sets the flag; slot data comes from LoadQuickSlot.
		if (m_init == false)
		{
			m_init = true;
		}
	}


	Dictionary<int, Weapon> m_data = new Dictionary<int, Weapon>();
	public Dictionary<int, Weapon> Data { get { return m_data; } }

	public void SetSlot(int index, Weapon weapon)
	{
		if (Data.ContainsKey(index))
		{
			// Null is stored as an empty slot, and SaveQuickSlot skips such entries.
			Data[index] = weapon;
		}
		else
		{
			Data.Add(index, weapon);
		}
		if (null != OnChangeSlot)
		{
			OnChangeSlot();
		}
		SaveQuickSlot();
	}

	public Weapon GetSlot(int index)
	{
		if (Data.ContainsKey(index))
		{
			return Data[index];
		}
		return null;
	}

	public event System.Action OnChangeSlot;

	public void CheckDestroyWeapon(Weapon weapon)
	{
		// Only the first slot holding the weapon is cleared, and the loop stops right after
		// SetSlot writes to Data.
		foreach (KeyValuePair<int, Weapon> pair in Data)
		{
			if (weapon == pair.Value)
			{
				SetSlot(pair.Key, null);
				break;
			}
		}
	}

	#region save


	public void LoadQuickSlot()
	{
		Data.Clear();

		string saveText = PlayerPrefs.GetString(Config.SAVE_QUICK_SLOT_KEY, string.Empty);

		if (0 < saveText.Length)
		{
			//decrypt
			saveText = Util.Decrypt(saveText);

			List<object> listData = Json.Deserialize(saveText) as List<object>;
			{
				foreach (Dictionary<string, object> data in listData)
				{
					int id = (int)(long)data["ID"];
					int weaponKey = (int)(long)data["WeaponKey"];


					Weapon weapon = InventoryManager.Instance.GetWeapon(weaponKey);
					if (weapon)
					{
						Data.Add(id, weapon);
					}
				}

			}
		}

	}

	public void SaveQuickSlot()
	{

		Debug.Log("SaveQuickSlot");
		List<Dictionary<string, object>> saveDatas = new List<Dictionary<string, object>>();

		foreach (KeyValuePair<int, Weapon> pair in Data)
		{
			if (pair.Value != null)
			{
				var wp = new Dictionary<string, object>();
				wp.Add("ID", pair.Key);
				// Slots store the weapon's Key, which ResetWeaponKeys renumbers before saving the
				// slots again.
				wp.Add("WeaponKey", pair.Value.Key);
				saveDatas.Add(wp);
			}
		}


		string text = Json.Serialize(saveDatas);
		Debug.Log(text);
		//encrypt
		PlayerPrefs.SetString(Config.SAVE_QUICK_SLOT_KEY, Util.Encrypt(text));
	}

	#endregion save
}
