/*
 * Holds item counts in a dictionary keyed by item id and stores them as an encrypted JSON list in
 * PlayerPrefs, rewriting the whole set after each add or sale. InventoryManager's crafting reads
 * counts through GetItemCount and spends items by passing negative values to AddItem.
 */
using MiniJSON;
using System.Collections.Generic;
using UnityEngine;

public class ItemManager : DH_Singleton<ItemManager>
{
    public Dictionary<int, Item> Items = new Dictionary<int, Item>();

    public void LoadDatas()
    {
        Items.Clear();

        string saveText = PlayerPrefs.GetString(Config.SAVE_ITEM_KEY, string.Empty);

        if (0 < saveText.Length)
        {
            // decrypt
            saveText = Util.Decrypt(saveText);

            var loadedItems = Json.Deserialize(saveText) as List<object>;
            foreach (Dictionary<string, object> data in loadedItems)
            {
                // MiniJSON returns whole numbers as long, hence the double cast; repeated ids in
                // the saved list are summed into one entry.
                int id = (int)(long)data["ID"];
                int count = (int)(long)data["Count"];

                if (Items.ContainsKey(id) == true)
                {
                    Items[id].Add(count);
                }
                else
                {
                    Items.Add(id, new Item(ItemTable.GetData(id), count));
                }
            }
        }
    }

    public void SaveItems()
    {
        // Badge state is refreshed before each item save, as it is for materials.
        BadgeManager.Instance.UpdateAwaken();
        List<Dictionary<string, object>> saveDatas = new List<Dictionary<string, object>>();
        foreach (KeyValuePair<int, Item> pair in Items)
        {
            saveDatas.Add(pair.Value.GetSaveData());
        }

        var text = Json.Serialize(saveDatas);

        PlayerPrefs.SetString(Config.SAVE_ITEM_KEY, Util.Encrypt(text));
    }

    public void AddItem(int id, int value)
    {
        if (Items.ContainsKey(id) == true)
        {
            Items[id].Add(value);
        }
        else
        {
            // An unknown id creates the item from ItemTable with value as its first count.
            Items.Add(id, new Item(ItemTable.GetData(id), value));
        }

        SaveItems();
    }

    public void SellItem(Item item, int value)
    {
        // A sale needs a count of at least value; gold is Price times value, after which the count
        // drops and the set is saved.
        if (item && item.Count >= value)
        {
            Wealth.Instance.AddGold(item.Data.Price * value);
            item.Add(-value);

            SaveItems();
        }
    }

    public List<Item> ValidItemlList
    {
        get
        {
            List<Item> list = new List<Item>();
            foreach (KeyValuePair<int, Item> pair in Items)
            {
                // Items used up to zero stay in the dictionary; this list leaves them out.
                if (0 < pair.Value.Count)
                {
                    list.Add(pair.Value);
                }
            }

            return list;
        }
    }

    public int GetItemCount(int id)
    {
        if (Items.ContainsKey(id) == true)
        {
            return Items[id].Count;
        }

        return 0;
    }
}
