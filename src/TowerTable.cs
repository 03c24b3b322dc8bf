/*
 * Loads the "Tower" data file into a static list of TowerData shared by all instances, adding each
 * row only when the list does not already contain an equal record. It finds a stage by id with an
 * in-order scan that returns the first match or null.
 */
using System;
using System.Collections.Generic;

using Lorneren;

using UnityEngine;

public class TowerTable : DataTable
{
    static List<TowerData> s_datas = new List<TowerData>();
    static public List<TowerData> Datas { get { return s_datas; } }

    const string tableName = "Tower";

    public TowerTable()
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
                TowerData data = new TowerData(datas[i]);
                if (!Datas.Contains(data))
                {
                    Datas.Add(data);
                }
            }
        }
    }

    public static TowerData GetData(int id)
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
