/*
 * Keeps the player's weapons in a list and materials in a dictionary keyed by material id, and
 * stores each as encrypted JSON in PlayerPrefs, rewriting the whole collection after each change.
 * Crafting goes MakeWeapon → CheckMaterialWithRecipe (check gold, materials and items, then deduct
 * them) → AddWeapon, which takes a key from SMUser, raises the stored highest weapon id and saves.
 * Once the crafting tutorial is done and the lobby is showing, AddMaterial checks whether the new
 * stock makes a never-made weapon craftable, and shows at most one factory popup, tracked in
 * m_weaponFactoryPopup. ResetWeaponKeys renumbers weapon and material keys, then saves every store
 * that holds keys.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;

public class InventoryManager : DH_Singleton<InventoryManager>
{
	///// <summary>
	///// 제작 관련 팝업 UI
	///// </summary>
	private PopupUI m_weaponFactoryPopup;

	public static int DEFAULT_WEAPON_ID = 1;

	Dictionary<int, SMMaterial> m_materials = new Dictionary<int, SMMaterial>();
	List<Weapon> m_weapons = new List<Weapon>(); ///무기보유
	/// <summary>
	/// Highest weapon data id ever added; it is only raised, is saved under its own key, and
	/// LoadWeapon reloads it with 1 as the fallback.
	/// </summary>
	int m_highWeaponID = 1;

	public Dictionary<int, SMMaterial> Materials
	{
		get { return m_materials; }
	}

	public List<KeyValuePair<int, SMMaterial>> MaterialList
	{
		// Copies the dictionary into a new list on every read, so each access allocates, and
		// callers can iterate the copy while materials change.
		get { return new List<KeyValuePair<int, SMMaterial>>(Materials); }
	}

	public List<SMMaterial> ValidMaterialList
	{
		get
		{
			List<SMMaterial> list = new List<SMMaterial>();
			foreach (KeyValuePair<int, SMMaterial> pair in Instance.MaterialList)
			{
				// Materials whose count has dropped to zero or below stay in the dictionary after
				// being spent, so this filter hides them.
				if (0 < pair.Value.Count)
				{
					list.Add(pair.Value);
				}
			}

			return list;
		}
	}


	public List<Weapon> Weapons
	{
		get { return m_weapons; }
	}

	#region weapon

	public int HighWeaponID
	{
		get { return m_highWeaponID; }
	}

	public void LoadWeapon()
	{
		// Clears first so that loading twice does not duplicate weapons; with no saved text the
		// list stays empty.
		Weapons.Clear();

		string saveText = PlayerPrefs.GetString(Config.SAVE_WEAPON_KEY, string.Empty);

		if (0 < saveText.Length)
		{
			//decrypt
			saveText = Util.Decrypt(saveText);

			// The saved text is a JSON array of per-weapon dictionaries, written by SaveWeapon
			// from Weapon.GetSaveData.
			List<object> listData = Json.Deserialize(saveText) as List<object>;
			{
				foreach (Dictionary<string, object> data in listData)
				{
					Weapon weapon = new Weapon(data);
					Weapons.Add(weapon);
				}
			}
		}

		m_highWeaponID = PlayerPrefs.GetInt(Config.SAVE_HIGH_WEAPON_ID_KEY, 1);
	}

	public void SaveWeapon()
	{

		// Writes the entire list each time rather than a change, which is why every add, sell,
		// remove and key reset calls this afterwards.
		List<Dictionary<string, object>> saveDatas = new List<Dictionary<string, object>>();

		for (int i = 0; i < Weapons.Count; i++)
		{
			saveDatas.Add(Weapons[i].GetSaveData());
		}

		string text = Json.Serialize(saveDatas);

		//encrypt
		PlayerPrefs.SetString(Config.SAVE_WEAPON_KEY, Util.Encrypt(text));
	}

	public Weapon AddWeapon(WeaponData data)
	{
		if (data)
		{
			// Each new weapon takes a key from SMUser.UseUniqueKey; GetWeapon and the quick slots
			// find weapons by this key.
			Weapon weapon = new Weapon(data, SMUser.Instance.UseUniqueKey);
			Weapons.Add(weapon);
			// Example: with the high id at 3, adding data id 5 stores 5; adding id 2 later leaves
			// it at 5.
			if (m_highWeaponID < data.id)
			{
				m_highWeaponID = data.id;
				PlayerPrefs.SetInt(Config.SAVE_HIGH_WEAPON_ID_KEY, m_highWeaponID);
			}
			// CollectManager is told about each added weapon before the inventory is saved; null
			// data returns null and saves nothing.
			CollectManager.Instance.CheckWeapon(weapon);

			SaveWeapon();
			return weapon;
		}

		return null;
	}

	public void SellWeapon(Weapon weapon)
	{
		if (weapon)
		{
			// Pays the weapon's data Price before removing it from the list; the inventory is
			// saved even when weapon is null.
			Wealth.Instance.AddGold(weapon.Data.Price);
			if (Weapons.Contains(weapon))
			{
				Weapons.Remove(weapon);
			}
		}
		SaveWeapon();

	}

	public void RemoveWeapon(Weapon weapon)
	{
		if (weapon)
		{
			if (Weapons.Contains(weapon))
			{
				Weapons.Remove(weapon);
			}
		}
		weapon = null;
		SaveWeapon();
	}

	/// <summary>
	/// 무기 파기 - 장착중인 무기 분해 시 기본 무기로 선택설정
	/// </summary>
	/// <param name="weapon"></param>
	public void DestroyWeapon(Weapon weapon)
	{
		// If the equipped weapon has the same key, the character first switches to the first owned
		// weapon whose data id is DEFAULT_WEAPON_ID, which is null if none is owned, and then the
		// weapon is removed.
		if (SMUser.Instance.EquipCharacter && SMUser.Instance.EquipCharacter.equipWeapon && weapon && SMUser.Instance.EquipCharacter.equipWeapon.Key == weapon.Key)
		{
			SMUser.Instance.EquipCharacter.EquipWeapon(GetDefaultWeapon());
		}
		RemoveWeapon(weapon);
	}


	public Weapon MakeWeapon(WeaponData data)
	{
		// CheckMaterialWithRecipe, with payment left true, both checks and deducts the costs, so
		// nothing below runs unless the costs were paid.
		RecipeData recipeData = RecipeTable.GetData(data.RecipeID);
		if (CheckMaterialWithRecipe(recipeData))
		{
			//업적
			if (AchievementManager.Instance.isMakeWeapon(data.id) == false)
			{
				AchievementManager.Instance.MakeWeaponRecord(data.id);
				AchievementManager.Instance.AddAchievementValue(AchievementType.MakeWeapon, 1);

				// The event name is sent only if it is longer than one character; iOS uses one
				// plugin call and every other platform uses the Android one.
				if (1 < data.IgaworkFirstMake.Length)
				{
					if (Application.platform == RuntimePlatform.IPhonePlayer)
					{
						AdBrixPluginIOS.FirstTimeExperience(data.IgaworkFirstMake);
					}
					else
					{
						IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience(data.IgaworkFirstMake);
					}
				}
			}

			// The quest counter advances on every successful craft, not only the first.
			QuestManager.Instance.AddQuestValue(QuestType.MakeWeapon, 1, data.id);

			return AddWeapon(data);
		}
		return null;
	}


	public Weapon GetWeapon(int key)
	{
		for (int i = 0; i < Weapons.Count; i++)
		{
			if (Weapons[i].Key == key)
			{
				return Weapons[i];
			}
		}
		return null;
	}

	public Weapon GetDefaultWeapon()
	{
		for (int i = 0; i < Weapons.Count; i++)
		{
			// Matches by data id, so the first owned copy of the default weapon is returned.
			if (Weapons[i].Data.id == DEFAULT_WEAPON_ID)
			{
				return Weapons[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Checks gold, then materials, then items, and returns false at the first shortfall; with
	/// payment false it only checks. MaterialValues and ItemValues are read at the same index as
	/// their id arrays.
	/// </summary>
	public bool CheckMaterialWithRecipe(RecipeData recipeData, bool payment = true)
	{

		if (recipeData.PriceGold > Wealth.Instance.Gold)
		{
			return false;
		}
		//재료부족
		if (recipeData.MaterialIDs != null)
		{
			for (int i = 0; i < recipeData.MaterialIDs.Length; i++)
			{
				var materialCount = GetMaterialCount(recipeData.MaterialIDs[i]);
				// Example: the recipe needs 3 of material 7 and GetMaterialCount(7) is 2, so 3 > 2
				// returns false before any gold is spent.
				if(recipeData.MaterialValues[i] > materialCount)
				{
					return false;
				}
			}
		}

		if (recipeData.ItemIDs != null)
		{
			for (int i = 0; i < recipeData.ItemIDs.Length; i++)
			{
				var itemCount = ItemManager.Instance.GetItemCount(recipeData.ItemIDs[i]);
				if (recipeData.ItemValues[i] > itemCount)
				{
					return false;
				}
			}
		}
		
		if(payment == false)
		{
			return true;
		}

		//제작

		Wealth.Instance.UseGold(recipeData.PriceGold);

		if (recipeData.MaterialIDs != null)
		{
			for (int i = 0; i < recipeData.MaterialIDs.Length; i++)
			{
				// Spending passes a negative value through AddMaterial, which saves the materials;
				// its craftable-popup check is skipped because the value is not positive.
				AddMaterial(recipeData.MaterialIDs[i], -recipeData.MaterialValues[i]);
			}
		}

		if (recipeData.ItemIDs != null)
		{
			for (int i = 0; i < recipeData.ItemIDs.Length; i++)
			{
				ItemManager.Instance.AddItem(recipeData.ItemIDs[i], -recipeData.ItemValues[i]);
			}
		}

		return true;
	}

	//백업후 복원
	public void ResetWeaponKeys()
	{
		// Keys are renumbered from 1 across weapons first and then materials, so both share one
		// sequence. Example: 2 weapons and 3 materials get keys 1–5, and UniqueKey becomes 6.
		int keyCode = 1;
		//재작성 all
		for (int i = 0; i < Weapons.Count; i++)
		{
			Weapons[i].SetKey(keyCode);
			keyCode++;
		}
		for (int i = 0; i < MaterialList.Count; i++)
		{
			MaterialList[i].Value.SetKey(keyCode);
			keyCode++;
		}

		// UniqueKey is set to the next unused number so that later UseUniqueKey calls follow the
		// new sequence; the quick slot save follows because it stores weapon keys.
		SMUser.Instance.UniqueKey = keyCode;
		SaveWeapon();
		SaveMaterial();
		SMUser.Instance.SaveCharacterData();
		QuickSlotManager.Instance.SaveQuickSlot();
	}

	#endregion weapon

	#region materials

	public void LoadMaterial()
	{
		// Entries are keyed by material data id; a duplicate id in the saved list makes
		// Dictionary.Add throw.
		m_materials.Clear();
		string saveText = PlayerPrefs.GetString(Config.SAVE_MATERIAL_KEY, string.Empty);
		if (0 < saveText.Length)
		{
			saveText = Util.Decrypt(saveText);

			List<object> listData = Json.Deserialize(saveText) as List<object>;
			{
				foreach (Dictionary<string, object> data in listData)
				{
					SMMaterial material = new SMMaterial(data);
					m_materials.Add(material.Data.id, material);
				}
			}
		}
	}

	public void SaveMaterial()
	{
		//배지갱신
		BadgeManager.Instance.UpdateAwaken();

		List<Dictionary<string, object>> saveDatas = new List<Dictionary<string, object>>();

		foreach (KeyValuePair<int, SMMaterial> pair in m_materials)
		{
			saveDatas.Add(pair.Value.GetSaveData());
		}

		string text = Json.Serialize(saveDatas);

		//encrypt
		PlayerPrefs.SetString(Config.SAVE_MATERIAL_KEY, Util.Encrypt(text));
	}

	public void AddMaterial(int id, int value)
	{
		if (Materials.ContainsKey(id))
		{
			Materials[id].Add(value);
		}
		else
		{
			// A new id creates a material with a fresh key from SMUser; an existing id only has
			// its count adjusted.
			Materials.Add(id, new SMMaterial(MaterialTable.GetData(id), value, SMUser.Instance.UseUniqueKey));
		}
		TutorialManager.Instance.CheckMakeWeaponTutorial();

		SaveMaterial();

		//획두두 획득했지만 뒤늦게 제작가능하게 된 기수들 있나???
		if (0 < value &&
			TutorialManager.Instance.TutorialMakeWeaponComplete &&
			null == m_weaponFactoryPopup)
		{
			List<RecipeData> recipeDatas = RecipeTable.GetIncludeMaterialWeapon(id);
			{
				for (int i = 0; i < recipeDatas.Count; i++)
				{
					//업적 등록 안된거
					if (false == AchievementManager.Instance.isMakeWeapon(recipeDatas[i].ProductionID) &&
						true == CheckMaterialWithRecipe(recipeDatas[i], false) &&
						SceneTransitionManager.Instance.scene == SceneTransitionManager.Scene.Lobby)
					{
						WeaponFactoryPopupData data = new WeaponFactoryPopupData(WeaponTable.GetData(recipeDatas[i].ProductionID));
						m_weaponFactoryPopup = PopupUI.ShowPopup(PopupType.WeaponFactoryPopup, data, null, null);
						// Clearing the field on destroy lets a later gain show a popup again.
						m_weaponFactoryPopup.onDestoryCallback = () =>
						{
							m_weaponFactoryPopup = null;
						};
						break;
					}
				}
			}
		}


	}

	public int GetMaterialCount(int id)
	{
		if (Materials.ContainsKey(id))
		{
			return Materials[id].Count;
		}
		return 0;
	}

	public void SellMaterial(SMMaterial material, int value)
	{
		// Selling needs a count of at least value; gold is the data Price times value, so a price
		// of 10 with value 3 adds 30 gold.
		if (material && material.Count >= value)
		{
			Wealth.Instance.AddGold(material.Data.Price * value);
			material.Add(-value);

			SaveMaterial();
		}
	}

	public void RemoveMaterial(SMMaterial material)
	{
		// Drops the entry by data id without saving; the removal is stored only at the next
		// SaveMaterial call.
		if (Materials.ContainsKey(material.Data.id))
		{
			Materials.Remove(material.Data.id);
		}
	}

	#endregion

}
