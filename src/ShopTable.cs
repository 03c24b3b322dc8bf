/*
 * Holds every shop offer from the "Shops" data file in one static list shared by all instances. It
 * offers lookups by id, by oneInappID, by offer Type and by ExtraType, plus a list of oneInappID
 * values. Each lookup scans in load order: single-result lookups return the first match or null,
 * and list lookups return a new, possibly empty list.
 */
using UnityEngine;
using System.Collections.Generic;
using Lorneren;

public class ShopTable : DataTable
{
    static List<ShopData> s_datas = new List<ShopData>();
    static public List<ShopData> Datas { get { return s_datas; } }

    const string tableName = "Shops";

    public ShopTable()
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
                ShopData data = new ShopData(datas[i]);
                
                if (!Datas.Contains(data))
                {
                    Datas.Add(data);
                }
            }
        }
    }

    public static ShopData GetData(int id)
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
    /// Uses the string == operator, so the match is exact and case-sensitive.
    /// </summary>
    public static ShopData GetData(string oneInappID)
    {
        for (int i = 0; i < Datas.Count; i++)
        {
            if(Datas[i].oneInappID == oneInappID)
            {
                return Datas[i];
            }
        }
        return null;
    }

    /// <summary>
    /// These overloads differ only in argument type, so passing a ShopData.Type or a
    /// ShopData.ExtraType picks which field is filtered.
    /// </summary>
    public static List<ShopData> GetData(ShopData.Type type)
    {
        List<ShopData> shopDatas = new List<ShopData>();
        for (int i = 0; i < Datas.Count; i++)
        {
            if (Datas[i].type == type)
            {
                shopDatas.Add(Datas[i]);
            }
        }
        return shopDatas;
    }

    public static List<ShopData> GetData(ShopData.ExtraType type)
    {
        List<ShopData> shopDatas = new List<ShopData>();
        for (int i = 0; i < Datas.Count; i++)
        {
            if (Datas[i].extraType == type)
            {
                shopDatas.Add(Datas[i]);
            }
        }
        return shopDatas;
    }

    /// <summary>
    /// Keeps only ids longer than one character, skipping null, empty and one-character values.
    /// Duplicates stay, in table order.
    /// </summary>
    public static List<string> GetDataOneStoreInapp()
    {
        List<string> inappIDs = new List<string>();
        for (int i = 0; i < Datas.Count; i++)
        {
            if (Datas[i].oneInappID != null && Datas[i].oneInappID.Length > 1)
            {
                inappIDs.Add(Datas[i].oneInappID);
            }
        }
        return inappIDs;
    }
}
