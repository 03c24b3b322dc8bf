/*
 * Helpers shared by the scripts: the reversible encoding of saved data, enum parsing of table
 * values, random numbers, colours, icon names and scales of rewards, and sprite and Spine setup.
 */
using System;
using System.Text;
using Spine.Unity;
using UnityEngine;

public static class Util
{
	static readonly System.Random s_random = new System.Random();

	/// <summary>
	/// Saved data is kept as Base64 of its UTF-8 text; Decrypt undoes it.
	/// </summary>
	public static string Encrypt(string text)
	{
		return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
	}

	/// <summary>
	/// Text that is not Base64 comes back as it is, so data saved before encoding still loads.
	/// </summary>
	public static string Decrypt(string text)
	{
		try { return Encoding.UTF8.GetString(Convert.FromBase64String(text)); }
		catch (FormatException) { return text; }
	}

	/// <summary>
	/// An empty or unknown table value gives the enum's default member.
	/// </summary>
	public static T Parse<T>(string text) where T : struct
	{
		T value;
		if (!string.IsNullOrEmpty(text) && Enum.TryParse(text.Trim(), true, out value))
			return value;
		return default(T);
	}

	/// <summary>
	/// Both ends included.
	/// </summary>
	public static int Rand(int min, int max)
	{
		return s_random.Next(min, max + 1);
	}

	public static float RandFloat(float min, float max)
	{
		return min + (float)s_random.NextDouble() * (max - min);
	}

	/// <summary>
	/// "rrggbb" or "rrggbbaa", with or without a leading '#'.
	/// </summary>
	public static Color hexToColor(string hex)
	{
		hex = hex.TrimStart('#');
		if (hex.Length < 6)
			return Color.white;
		byte r = Convert.ToByte(hex.Substring(0, 2), 16);
		byte g = Convert.ToByte(hex.Substring(2, 2), 16);
		byte b = Convert.ToByte(hex.Substring(4, 2), 16);
		byte a = hex.Length >= 8 ? Convert.ToByte(hex.Substring(6, 2), 16) : (byte)255;
		return new Color(r / 255f, g / 255f, b / 255f, a / 255f);
	}

	/// <summary>
	/// Table texts write a line break as "\n".
	/// </summary>
	public static string GetUTF16Encoding(string text)
	{
		return text.Replace("\\n", "\n");
	}

	public static string GetRewardTypeIconFileName(RewardType type, int id = 0)
	{
		switch (type)
		{
			case RewardType.Material:
				MaterialData material = MaterialTable.GetData(id);
				return material != null ? material.IconFileName : string.Empty;
			case RewardType.Item:
				ItemData item = ItemTable.GetData(id);
				return item != null ? item.IconFileName : string.Empty;
			case RewardType.Potion:
				PotionData potion = PotionTable.GetData(id);
				return potion != null ? potion.IconFileName : string.Empty;
			default:
				return "icon_" + type.ToString().ToLower();
		}
	}

	public static string GetLargeRewardTypeIconFileName(RewardType type)
	{
		return "icon_" + type.ToString().ToLower() + "_large";
	}

	public static string GetPriceTypeIconFileName(PriceType type)
	{
		return "icon_" + type.ToString().ToLower();
	}

	/// <summary>
	/// Wealth icons are drawn smaller than item icons.
	/// </summary>
	public static Vector3 GetRewardTypeScale(RewardType type)
	{
		switch (type)
		{
			case RewardType.Gold:
			case RewardType.Diamond:
			case RewardType.TowerTicket:
				return Vector3.one * 0.8f;
			default:
				return Vector3.one;
		}
	}

	public static void SetUISpriteFileName(UISprite sprite, string fileName)
	{
		if (sprite)
			sprite.spriteName = fileName;
	}

	public static void SetSpineDepth(SkeletonRenderer spine, int depth)
	{
		if (spine)
		{
			Renderer renderer = spine.GetComponent<Renderer>();
			if (renderer)
				renderer.sortingOrder = depth;
		}
	}

	/// <summary>
	/// Copies the prefab under parent and returns its T component.
	/// </summary>
	public static T CreateObject<T>(Transform parent, GameObject prefab) where T : Component
	{
		if (!prefab)
			return null;
		GameObject obj = (GameObject)UnityEngine.Object.Instantiate(prefab);
		if (parent)
			obj.transform.parent = parent;
		obj.transform.localScale = Vector3.one;
		return obj.GetComponent<T>();
	}
}
