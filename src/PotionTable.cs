/*
 * Keeps the potion rows from the "Potions" data file in one static list of PotionData and finds a
 * row by id. loadDatas hands the table name to the inherited loader, and InsertData turns each
 * JSON row it receives into a PotionData.
 */
using UnityEngine;
using System.Collections.Generic;
using Lorneren;

public class PotionTable : DataTable
{
    /// <summary>
    /// Static, so every PotionTable instance shares this list and a second load appends to it
    /// unless Contains finds an equal record.
    /// </summary>
    static List<PotionData> s_datas = new List<PotionData>();
    static public List<PotionData> Datas { get { return s_datas; } }

    const string tableName = "Potions";

    public PotionTable()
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
                PotionData data = new PotionData(datas[i]);
                if (!Datas.Contains(data))
                {
                    Datas.Add(data);
                }
            }
        }
    }

    /// <summary>
    /// Scans in load order and returns the first record with this id, or null when none matches.
    /// </summary>
    public static PotionData GetData(int id)
    {
        for (var i = 0; i < Datas.Count; i++)
        {
            if (Datas[i].id == id)
            {
                return Datas[i];
            }
        }
        return null;
    }
}
