/*
 * Loads "WeaponEnchants" into a static list, finds a row by id, and turns that row's multipliers
 * into whole counts. The enchant argument of the count helpers is used as the row id.
 */
using Lorneren;
using System.Collections.Generic;
using UnityEngine;
using System;

public class WeaponEnchantTable : DataTable
{
	private const string tableName = "WeaponEnchants";

	static List<WeaponEnchantData> s_datas = new List<WeaponEnchantData>();
	public static List<WeaponEnchantData> Datas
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
				WeaponEnchantData data = new WeaponEnchantData(datas[i]);

				if (!Datas.Contains(data))
				{
					Datas.Add(data);
				}
			}
		}
	}

	public static WeaponEnchantData GetData(int id)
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
	/// Index 1 to 3 selects Material1 to Material3; any other index leaves the multiplier at 0.
	/// With Material2 at 0.5 and value 7, the result is floor(3.5), which is 3. A missing row
	/// returns 0.
	/// </summary>
	public static int GetMaterialCount(int index, int enchant, int value)
	{
		WeaponEnchantData data = GetData(enchant);

		if(data != null)
		{
			float multi = 0f;

			if(index == 1)
			{
				multi = data.Material1;
			}
			else if(index == 2)
			{
				multi = data.Material2;
			}
			else if(index == 3)
			{
				multi = data.Material3;
			}
			
			return Mathf.FloorToInt(value * multi);
		}

		return 0;
	}

	/// <summary>
	/// Only index 1 maps to Item1. Any other index, or a missing row, gives 0.
	/// </summary>
	public static int GetItemCount(int index, int enchant, int value)
	{
		WeaponEnchantData data = GetData(enchant);

		if (data != null)
		{
			float multi = 0f;

			if (index == 1)
			{
				multi = data.Item1;
			}

			return Mathf.FloorToInt(value * multi);
		}

		return 0;
	}
}
