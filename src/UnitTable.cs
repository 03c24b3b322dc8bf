/*
 * Loads the "Units" local table into a static list shared by every caller, and finds rows by id
 * with a linear scan that returns the first match or null. InsertData skips rows the list already
 * Contains, so how duplicates are treated depends on the entity type's Equals.
 */
using Lorneren;
using System;
using System.Collections.Generic;

public class UnitTable : DataTable
{
    private const string tableName = "Units";

    static List<UnitData> s_datas = new List<UnitData>();
    public static List<UnitData> Datas
    {
        get { return s_datas; }
    }

    public static int TRAINING_MAX_ID = 30;

    public void loadDatas()
    {
        LoadLocalFile(tableName, true);
    }

    /// <summary>
    /// A null list is ignored. Each row is parsed into a new UnitData before the duplicate check
    /// runs.
    /// </summary>
    public override void InsertData(List<JSONObject> datas)
    {
        if (datas != null)
        {
            for (int i = 0; i < datas.Count; ++i)
            {
                UnitData data = new UnitData(datas[i]);

                if (!Datas.Contains(data))
                {
                    Datas.Add(data);
                }
            }
        }
    }

    public static UnitData GetData(int id)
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
}
