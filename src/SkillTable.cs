/*
 * Loads the "Skills" data file into a static SkillData list shared by every instance. Skill
 * resolves its SkillData through GetData, which scans in order and returns the first id match or
 * null. These rows must therefore be loaded before saved skills are read back.
 */
using UnityEngine;
using System.Collections.Generic;
using Lorneren;

public class SkillTable : DataTable
{
    static List<SkillData> s_datas = new List<SkillData>();
    static public List<SkillData> Datas { get { return s_datas; } }

    const string tableName = "Skills";

    public SkillTable()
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
                SkillData data = new SkillData(datas[i]);
                if (!Datas.Contains(data))
                {
                    Datas.Add(data);
                }
            }
        }
    }

    public static SkillData GetData(int id)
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
