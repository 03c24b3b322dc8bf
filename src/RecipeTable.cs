/*
 * Loads the "Recipes" data file into a static RecipeData list shared by all instances. It looks a
 * recipe up by id and lists every recipe that uses a given material.
 */
using UnityEngine;
using System.Collections.Generic;
using Lorneren;

public class RecipeTable : DataTable
{
    static List<RecipeData> s_datas = new List<RecipeData>();
    static public List<RecipeData> Datas { get { return s_datas; } }

    const string tableName = "Recipes";

    public RecipeTable()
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
                RecipeData data = new RecipeData(datas[i]);
                if (!Datas.Contains(data))
                {
                    Datas.Add(data);
                }
            }
        }
    }

    /// <summary>
    /// Returns the first record with this id in load order, or null.
    /// </summary>
    public static RecipeData GetData(int id)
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

    /// <summary>
    /// Collects, in table order, each recipe whose MaterialIDs holds id. The break adds a recipe
    /// only once even if the id repeats in its list, and recipes without materials are skipped. For
    /// id 7, a recipe with materials {7, 3, 7} is added once; an empty result means no recipe uses
    /// it.
    /// </summary>
    public static List<RecipeData> GetIncludeMaterialWeapon(int id)
    {
        List<RecipeData> recipeDatas = new List<RecipeData>();
        for (int i = 0; i < Datas.Count; i++)
        {
            if (Datas[i].MaterialIDs != null)
            {
                for (int j = 0; j < Datas[i].MaterialIDs.Length; j++)
                {
                    if (Datas[i].MaterialIDs[j] == id)
                    {
                        recipeDatas.Add(Datas[i]);
                        break;
                    }
                }
            }
        }
        return recipeDatas;
    }
}
