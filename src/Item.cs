/*
 * Wraps item table data with a count, and converts it to and from a save dictionary holding ID and
 * Count.
 */
using UnityEngine;
using System.Collections.Generic;

public class Item : InventoryObject
{
    public Item(ItemData itemData, int count = 0)
    {
        m_data = (ItemData)itemData;
        Count = count;
    }

	/// <summary>
	/// Expects ID and Count boxed as long; unboxing any other boxed type throws
	/// InvalidCastException. The item data is looked up by id in ItemTable.
	/// </summary>
	public Item(Dictionary<string, object> dict)
    {
        int id = (int)((long)dict["ID"]);
		m_data = ItemTable.GetData(id);
        Count = (int)((long)dict["Count"]);       
    }

    public override Dictionary<string, object> GetSaveData()
    {
        Dictionary<string, object> itemData = new Dictionary<string, object>();
        itemData.Add("ID", Data.id);
        itemData.Add("Count", Count);

        return itemData;
    }    
}
