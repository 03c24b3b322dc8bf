/*
 * Base of the game's tables. LoadLocalFile reads a table file, a JSON array with one object per
 * row, from the patch cache (temporaryCachePath/Assets/<name>, where PatchInfo saves downloads)
 * or else from Resources, and hands the rows to InsertData.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Lorneren
{
	public abstract class DataTable
	{
		/// <summary>
		/// isLocal allows the Resources copy when the cache holds no file of that name.
		/// </summary>
		public void LoadLocalFile(string tableName, bool isLocal)
		{
			string path = Application.temporaryCachePath + "/Assets/" + tableName;
			string text = null;

			if (File.Exists(path))
			{
				text = File.ReadAllText(path);
			}
			else if (isLocal)
			{
				TextAsset asset = Resources.Load(tableName, typeof(TextAsset)) as TextAsset;
				if (asset != null)
					text = asset.text;
			}

			if (text == null)
			{
				Debug.LogError("Table not found : " + tableName);
				return;
			}

			InsertData(new JSONObject(text).ToList());
		}

		public abstract void InsertData(List<JSONObject> datas);
	}

	public enum Operator
	{
		None,
		Add,
		Multiply,
	}

	public enum Direction
	{
		Left,
		Right,
	}

	public delegate bool isSelectWeaponDelegate(Weapon weapon);

	public enum AssetType
	{
		Table,
		AssetBundle,
	}

	public class PatchInfo
	{
		public AssetType patchType;
		public string name;
		public string url;
		public string version;
	}
}
