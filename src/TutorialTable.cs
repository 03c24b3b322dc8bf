/*
 * Loads the "Tutorial" data file into a static TutorialData list shared by all instances, skipping
 * rows the list already contains. It finds a step by id with an in-order scan that returns null
 * when none matches.
 */
using UnityEngine;
using System.Collections.Generic;
using Lorneren;

public class TutorialTable : DataTable
{
	static List<TutorialData> s_datas = new List<TutorialData>();
	static public List<TutorialData> Datas { get { return s_datas; } }

	const string tableName = "Tutorial";

	public TutorialTable()
	{

	}

	public void loadDatas()
	{
		LoadLocalFile(tableName, true);
	}

	public override void InsertData(List<JSONObject> datas)
	{
		if (datas != null)
		{
			for (int i = 0; i < datas.Count; i++)
			{
				TutorialData data = new TutorialData(datas[i]);
				if (!Datas.Contains(data))
				{
					Datas.Add(data);
				}
			}
		}
	}

	static public TutorialData GetData(int id)
	{
		for (int i = 0; i < Datas.Count; i++)
		{
			if (Datas[i].id == id)
			{
				return Datas[i];
			}
		}
		return null;
	}
}
