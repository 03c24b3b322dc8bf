/*
 * Loads "Weapons" into a static list and answers lookups over it: by id, by tower, and by whether
 * a weapon's source units can drop a given material. The material search reads UnitTable and
 * TowerTable. If UnitTable holds no rows, the AppearMonster check finds no match.
 */
using Lorneren;
using System.Collections.Generic;
using UnityEngine;
using System;

public class WeaponTable : DataTable
{
	private const string tableName = "Weapons";
	static List<WeaponData> s_datas = new List<WeaponData>();
	public static List<WeaponData> Datas 
	{
		get { return s_datas; }
	}

    public void loadDatas()
    {
        LoadLocalFile(tableName, true);
    }

	public override void InsertData (List<JSONObject> datas)
	{
		if (datas != null)
		{
			for (int i = 0; i < datas.Count; ++i)
			{
				WeaponData data = new WeaponData(datas[i]);

				if (!Datas.Contains(data))
				{
					Datas.Add(data);
				}
			}
		}
	}

	public static WeaponData GetData(int id)
	{
		for (int i = 0; i < Datas.Count; ++i)
		{
			if (Datas[i].id == id)
			{
				return Datas[i];
			}
		}

		return null;
	}

	/// <summary>
	/// For each weapon, checks the AppearMonster unit first. Only if that fails does it check the
	/// weapon's tower, first its Hell monster and then its Hell boss. Each weapon is added at most
	/// once.
	/// </summary>
	public static List<WeaponData> GetGainMaterial(int materialID)
	{
		List<WeaponData> matchingData = new List<WeaponData>();

		for (int i = 0; i < Datas.Count; ++i)
		{
			bool isMaterial = false;

			UnitData unitData = UnitTable.GetData(Datas[i].AppearMonster);
			if (unitData != null)
			{
                if (unitData.isDropMaterial(materialID))
				    isMaterial = true;
			}

			if (isMaterial == false)
			{
				TowerData towerData = TowerTable.GetData(Datas[i].TowerID);
				if (towerData != null)
				{
					UnitData monsterData = towerData.GetMonster(StageLevel.Hell);
					isMaterial = monsterData.isDropMaterial(materialID);

					if (isMaterial == false)
					{
						UnitData bossData = towerData.GetBoss(StageLevel.Hell);
						isMaterial = bossData.isDropMaterial(materialID);
					}
				}
			}

			if (isMaterial == true)
				matchingData.Add(Datas[i]);
		}

		return matchingData;
	}

	/// <summary>
	/// Linear scan that builds a new list on each call. The list is empty when no weapon has this
	/// TowerID.
	/// </summary>
	public static List<WeaponData> GetValidTower(int towerID)
	{
		List<WeaponData> data = new List<WeaponData>();
		for (int i = 0; i < Datas.Count; ++i)
		{
			if (Datas[i].TowerID == towerID)
			{
				data.Add(Datas[i]);
			}
		}
		return data;
	}

	/// <summary>
	/// True exactly when the weapon with weaponID has TowerID equal to towerID.
	/// </summary>
	public static bool isEnterTower(int weaponID, int towerID)
	{
		var list = GetValidTower(towerID);
		for(int i = 0; i < list.Count; ++i)
		{
			if(list[i].id == weaponID)
			{
				return true;
			}
		}
		return false;
	}
}
