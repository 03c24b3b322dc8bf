/*
 * One owned weapon: its table row, its rolled attack and skills, and its enchant level. A new
 * weapon rolls its attack between MinAttack and MaxAttack and keeps each table skill with that
 * skill's gain rate, rolling its value and chance inside the row's ranges. onEnchant pays the
 * next level's gold, materials and items and raises the level with the row's rate; on a failure
 * the level row's EnchantFailRate weights pick keep, drop one level or destroy.
 */
using System.Collections.Generic;
using UnityEngine;

public enum WeaponEnchantResult
{
	Success,
	Fail,
	Drop,
	Destroy,
	LackMaterial,
	LackWealth,
}

public class Weapon : InventoryObject
{
	public Weapon(WeaponData data, int key = 0)
	{
		m_data = data;
		Key = key;
		Count = 1;
		Skills = new List<Skill>();
		Attack = Random.Range(data.MinAttack, data.MaxAttack + 1);
		if (data.SkillIDs != null)
		{
			for (int i = 0; i < data.SkillIDs.Length; i++)
			{
				if (Random.value < At(data.SkillGainRates, i, 1f))
				{
					SkillData skillData = SkillTable.GetData(data.SkillIDs[i]);
					if (skillData)
						Skills.Add(new Skill(skillData, Random.Range(At(data.SkillMinValues, i, 0f), At(data.SkillMaxValues, i, 0f)),
							Random.Range(At(data.SkillMinChances, i, 0f), At(data.SkillMaxChances, i, 0f))));
				}
			}
		}
	}

	/// <summary>Reads what GetSaveData wrote: Key, ID, Enchant, Attack and Skills.</summary>
	public Weapon(Dictionary<string, object> dict)
	{
		m_data = WeaponTable.GetData((int)(long)dict["ID"]);
		Key = (int)(long)dict["Key"];
		Count = 1;
		Enchant = (int)(long)dict["Enchant"];
		Attack = (long)dict["Attack"];
		Skills = new List<Skill>();
		foreach (Dictionary<string, object> skill in (List<object>)dict["Skills"])
			Skills.Add(new Skill(skill));
	}

	static float At(float[] list, int i, float fallback)
	{
		return list != null && i < list.Length ? list[i] : fallback;
	}

	public WeaponData WeaponData { get { return m_data as WeaponData; } }
	public int Enchant { get; protected set; }
	public long Attack { get; protected set; }
	public List<Skill> Skills { get; protected set; }

	// A weapon row carries attack alone; speed, critical and HP come through its skills.
	public float AttackSpeed { get { return 0f; } }
	public float CriticalRate { get { return 0f; } }
	public float CriticalDamage { get { return 0f; } }
	public int HP { get { return 0; } }

	public bool isMaxEnchant
	{
		get { return WeaponEnchantTable.GetData(Enchant + 1) == null; }
	}

	/// <summary>The description of skill i with its rolled value, or empty when there is none.</summary>
	public string GetSkillDesc(int i)
	{
		if (Skills == null || i >= Skills.Count || Skills[i].SkillData == null) return string.Empty;
		return string.Format(Skills[i].SkillData.descript, Skills[i].Value);
	}

	public Weapon Clone()
	{
		return (Weapon)MemberwiseClone();
	}

	/// <summary>
	/// ticket is 1 when an enchant ticket makes the try certain; ticketPrice diamonds pay for it.
	/// </summary>
	public WeaponEnchantResult onEnchant(int ticket, int ticketPrice)
	{
		WeaponEnchantData enchantData = WeaponEnchantTable.GetData(Enchant + 1);
		WeaponData data = WeaponData;
		int price = enchantData.GetEnchantPrice(data.EnchantPrice);
		var materials = new Dictionary<int, int>();
		var items = new Dictionary<int, int>();
		for (int i = 0; data.EnchantMaterialIDs != null && i < data.EnchantMaterialIDs.Length; i++)
			materials[data.EnchantMaterialIDs[i]] = WeaponEnchantTable.GetMaterialCount(i + 1, Enchant + 1, data.EnchantMaterialCounts[i]);
		for (int i = 0; data.EnchantItemIDs != null && i < data.EnchantItemIDs.Length; i++)
			items[data.EnchantItemIDs[i]] = WeaponEnchantTable.GetItemCount(i + 1, Enchant + 1, data.EnchantItemValues[i]);

		foreach (var pair in materials)
			if (InventoryManager.Instance.GetMaterialCount(pair.Key) < pair.Value)
				return WeaponEnchantResult.LackMaterial;
		foreach (var pair in items)
			if (ItemManager.Instance.GetItemCount(pair.Key) < pair.Value)
				return WeaponEnchantResult.LackMaterial;
		if (Wealth.Instance.Gold < price || Wealth.Instance.Cash < ticketPrice)
			return WeaponEnchantResult.LackWealth;

		Wealth.Instance.UseGold(price);
		if (0 < ticketPrice)
			Wealth.Instance.UseCash(ticketPrice);
		foreach (var pair in materials)
			InventoryManager.Instance.AddMaterial(pair.Key, -pair.Value);
		foreach (var pair in items)
			ItemManager.Instance.AddItem(pair.Key, -pair.Value);

		WeaponEnchantResult result;
		if (ticket == 1 || Random.value < enchantData.EnchantRate * data.EnchantRate)
		{
			Enchant++;
			Attack += (long)Random.Range(enchantData.MinIncrement, enchantData.MaxIncrement);
			result = WeaponEnchantResult.Success;
		}
		else
		{
			float roll = Random.value * Sum(enchantData.EnchantFailRate);
			result = WeaponEnchantResult.Fail;
			for (int i = 0; i < enchantData.EnchantFailRate.Length; i++)
			{
				roll -= enchantData.EnchantFailRate[i];
				if (roll < 0f)
				{
					result = (WeaponEnchantResult)((int)WeaponEnchantResult.Fail + i);
					break;
				}
			}
			if (result == WeaponEnchantResult.Drop && 0 < Enchant)
				Enchant--;
		}
		InventoryManager.Instance.SaveWeapon();
		return result;
	}

	static float Sum(float[] list)
	{
		float sum = 0f;
		foreach (float v in list) sum += v;
		return sum;
	}

	public override Dictionary<string, object> GetSaveData()
	{
		var skills = new List<object>();
		foreach (Skill skill in Skills)
			skills.Add(skill.GetSaveData());
		return new Dictionary<string, object>
		{
			{ "Key", Key }, { "ID", Data.id }, { "Enchant", Enchant }, { "Attack", Attack }, { "Skills", skills },
		};
	}
}
