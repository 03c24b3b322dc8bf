/*
 * Inventory entry for one material and how many of it are held. Both constructors store the
 * MaterialData twice, in the inherited m_data and in the typed m_materialData exposed by
 * MaterialData. GetSaveData writes ID and Count. The dictionary constructor restores those two and
 * leaves Key unset.
 */
using System.Collections.Generic;

public class SMMaterial : InventoryObject
{

    MaterialData m_materialData;

    public SMMaterial(MaterialData data, int count, int key)
    {
        this.m_data = data;
        m_materialData = data;
        Count = count;
        Key = key;
    }

    public SMMaterial(Dictionary<string, object> dict)
    {
        // Both values are unboxed as long before narrowing to int, so the stored values must be
        // longs.
        Count = (int)(long)dict["Count"];
        int id = (int)(long)dict["ID"];
        m_materialData = MaterialTable.GetData(id);
        m_data = m_materialData;
    }

    public MaterialData MaterialData
    {
        get
        {
            return m_materialData;
        }
    }

    public override Dictionary<string, object> GetSaveData()
    {
        Dictionary<string, object> data = new Dictionary<string, object>();

        // Reads the id through the inherited Data, which both constructors set to the same
        // material.
        data.Add("ID", Data.id);
        data.Add("Count", Count);
        return data;
    }

}
