/*
 * Holds one weapon row parsed from JSON: grade, attack range, skill lists, collection and +20
 * enchant bonus skills, recipe and source ids, and enchant costs. Init and Update run the base
 * entity parsing and then setDatas. An update therefore re-reads every scalar field, while a list
 * field keeps its old array when the new string is empty. The two description methods fill a
 * skill-table description with this weapon's bonus value.
 */
using UnityEngine;
using System.Globalization;

public class WeaponData : InventoryEntity
{
    public WeaponData (JSONObject data = null) : base(null)
    {
		Init(data);
    }

	public int Grade { get; protected set; }
	public int MinAttack { get; protected set; }
	public int MaxAttack { get; protected set; }

	/// <summary>
	/// Each skill list is parsed on its own, so nothing here checks that the lists have matching
	/// lengths.
	/// </summary>
	public int[] SkillIDs { get; protected set; }
	public float[] SkillMinValues { get; protected set; }
	public float[] SkillMaxValues { get; protected set; }
	public float[] SkillGainRates { get; protected set; }
	public float[] SkillMinChances { get; protected set; }
	public float[] SkillMaxChances { get; protected set; }

	public int CollectSkillID { get; protected set; }
	public float CollectSkillValue { get; protected set; }

	public int Enchant20SkillID { get; protected set; }
	public float Enchant20SkillValue { get; protected set; }

	public int RecipeID { get; protected set; }

	/// <summary>
	/// WeaponTable.GetGainMaterial reads AppearMonster and TowerID to find which units can drop a
	/// material, and GetValidTower filters on TowerID.
	/// </summary>
	public int AppearMonster { get; protected set; }
	public int TowerID { get; protected set; }
	
	public int[] EnchantMaterialIDs { get; protected set; }
	public int[] EnchantMaterialCounts { get; protected set; }
	public int[] EnchantItemIDs { get; protected set; }
	public int[] EnchantItemValues { get; protected set; }
	public int EnchantPrice { get; protected set; }
	public float EnchantRate { get; protected set; }
	public bool Indestructible { get; protected set; }
	public string IgaworkFirstMake { get; protected set; }

	public override void Init(JSONObject data)
	{
		base.Init(data);

		setDatas(data);
	}

	public override void Update(JSONObject data)
	{
		base.Update(data);

		setDatas(data);
	}

	/// <summary>
	/// Lists arrive as '/'-separated strings: "3/7/12" becomes {3, 7, 12}. An empty string leaves
	/// the array unchanged, and an empty piece such as one from a trailing slash makes the Parse
	/// call throw.
	/// </summary>
	void setDatas(JSONObject data)
	{
		Grade = data.GetInt("Grade");
		MinAttack = data.GetInt("MinAttack");
		MaxAttack = data.GetInt("MaxAttack");

		if (0 < data.GetString("SkillIDs").Length)
		{
			var list = data.GetString("SkillIDs").Split('/');
			SkillIDs = new int[list.Length];
			for (int i = 0; i < list.Length; i++) { SkillIDs[i] = int.Parse(list[i]); }
		}

		if (0 < data.GetString("SkillMinValues").Length)
		{
			var list = data.GetString("SkillMinValues").Split('/');
			SkillMinValues = new float[list.Length];
			for (int i = 0; i < list.Length; i++) { SkillMinValues[i] = float.Parse(list[i], CultureInfo.InvariantCulture); }
		}

		if (0 < data.GetString("SkillMaxValues").Length)
		{
			var list = data.GetString("SkillMaxValues").Split('/');
			SkillMaxValues = new float[list.Length];
			for (int i = 0; i < list.Length; i++) { SkillMaxValues[i] = float.Parse(list[i], CultureInfo.InvariantCulture); }
		}

		if (0 < data.GetString("SkillGainRates").Length)
		{
			var list = data.GetString("SkillGainRates").Split('/');
			SkillGainRates = new float[list.Length];
			for (int i = 0; i < list.Length; i++) { SkillGainRates[i] = float.Parse(list[i], CultureInfo.InvariantCulture); }
		}

		if (0 < data.GetString("SkillMinChances").Length)
		{
			var list = data.GetString("SkillMinChances").Split('/');
			SkillMinChances = new float[list.Length];
			for (int i = 0; i < list.Length; i++) { SkillMinChances[i] = float.Parse(list[i], CultureInfo.InvariantCulture); }
		}

		if (0 < data.GetString("SkillMaxChances").Length)
		{
			var list = data.GetString("SkillMaxChances").Split('/');
			SkillMaxChances = new float[list.Length];
			for (int i = 0; i < list.Length; i++) { SkillMaxChances[i] = float.Parse(list[i], CultureInfo.InvariantCulture); }
		}

		CollectSkillID = data.GetInt("CollectSkillID");
		CollectSkillValue = data.GetFloat("CollectSkillValue");

		Enchant20SkillID = data.GetInt("Enchant20SkillID");
		Enchant20SkillValue = data.GetFloat("Enchant20SkillValue");

		RecipeID = data.GetInt("RecipeID");
		AppearMonster = data.GetInt("AppearMonster");
		TowerID = data.GetInt("TowerID");

		if (0 < data.GetString("EnchantMaterialIDs").Length)
		{
			var list = data.GetString("EnchantMaterialIDs").Split('/');
			EnchantMaterialIDs = new int[list.Length];
			for (int i = 0; i < list.Length; i++) { EnchantMaterialIDs[i] = int.Parse(list[i]); }
		}

		if (0 < data.GetString("EnchantMaterialCounts").Length)
		{
			var list = data.GetString("EnchantMaterialCounts").Split('/');
			EnchantMaterialCounts = new int[list.Length];
			for (int i = 0; i < list.Length; i++) { EnchantMaterialCounts[i] = int.Parse(list[i]); }
		}

		if (0 < data.GetString("EnchantItemIDs").Length)
		{
			var list = data.GetString("EnchantItemIDs").Split('/');
			EnchantItemIDs = new int[list.Length];
			for (int i = 0; i < list.Length; i++) { EnchantItemIDs[i] = int.Parse(list[i]); }
		}

		if (0 < data.GetString("EnchantItemValues").Length)
		{
			var list = data.GetString("EnchantItemValues").Split('/');
			EnchantItemValues = new int[list.Length];
			for (int i = 0; i < list.Length; i++) { EnchantItemValues[i] = int.Parse(list[i]); }
		}

		EnchantPrice = data.GetInt("EnchantPrice");
		EnchantRate = data.GetFloat("EnchantRate");
		Indestructible = data.GetBoolean("Indestructible");
		IgaworkFirstMake = data.GetString("IgaworkFirstMake");
	}

	/// <summary>
	/// Looks up CollectSkillID in SkillTable and puts CollectSkillValue into its description. A
	/// description "Attack +{0}%" with value 5 gives "Attack +5%". Returns null when no skill row
	/// matches.
	/// </summary>
	public string GetCollectBuffDesc()
	{
		var skillData = SkillTable.GetData(CollectSkillID);
		if (skillData != null)
		{
			return string.Format(skillData.descript, CollectSkillValue);
		}
		return null;
	}

	/// <summary>
	/// Same as GetCollectBuffDesc, but uses Enchant20SkillID and Enchant20SkillValue.
	/// </summary>
	public string Get20EnchantBuffDesc()
	{
		var skillData = SkillTable.GetData(Enchant20SkillID);
		if(skillData != null)
		{
			return string.Format(skillData.descript, Enchant20SkillValue);
		}
		return null;
	}
}
