/*
 * Loads the "RewardPool" data file into a static list of RewardPoolData shared by all instances
 * and finds a pool by id. InsertData builds a record for each JSON row and adds it only when the
 * list does not already contain an equal one. GetData scans in order and returns the first id
 * match, or null.
 */
using UnityEngine;
using System.Collections.Generic;
using Lorneren;

public class RewardPoolTable : DataTable
{
    static List<RewardPoolData> s_datas = new List<RewardPoolData>();
    static public List<RewardPoolData> Datas { get { return s_datas; } }

    const string tableName = "RewardPool";

    public RewardPoolTable()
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
                RewardPoolData data = new RewardPoolData(datas[i]);
                if (!Datas.Contains(data))
                {
                    Datas.Add(data);
                }
            }
        }
    }

    public static RewardPoolData GetData(int id)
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
