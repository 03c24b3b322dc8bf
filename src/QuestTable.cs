/*
 * Loads the "Quest" data file into a static list of QuestData shared by all instances, skipping
 * rows the list already Contains. It finds a quest by id with an in-order scan that returns null
 * when nothing matches.
 */
using UnityEngine;
using System.Collections.Generic;
using Lorneren;

public class QuestTable : DataTable
{
	static List<QuestData> s_datas = new List<QuestData>();
	static public List<QuestData> Datas { get { return s_datas; } }

	const string tableName = "Quest";

	public QuestTable()
	{
		
	}

	public void loadDatas ()
	{
		LoadLocalFile (tableName, true);
	}

	public override void InsertData (List<JSONObject> datas)
	{
		if (datas != null) {
			for (int i = 0; i < datas.Count; i++) {
				QuestData data = new QuestData (datas [i]);
				if (!Datas.Contains (data)) {
					Datas.Add (data);
				}
			}
		}
	}

	static public QuestData GetData (int id)
	{
		for (int i = 0; i < Datas.Count; i++) {
			if (Datas [i].id == id) {
				return Datas [i];
			}
		}
		return null;
	}
}
