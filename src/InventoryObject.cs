/*
 * Base for counted inventory entries: it holds a count, a key and the shared entity data.
 * Subclasses fill m_data and supply save data; the base returns null for save data.
 */
using UnityEngine;
using System.Collections.Generic;

public class InventoryObject : Nullable
{
    public int Count { get; protected set; }
    public int Key { get; protected set; }
    protected InventoryEntity m_data;
    public InventoryEntity Data { get { return m_data; } }

    public virtual Dictionary<string, object> GetSaveData()
    {
        return null;
    }

    /// <summary>
    /// v may be negative, which lowers Count.
    /// </summary>
    public void Add(int v)
    {
        Count += v;
    }

    public void SetKey(int key)
    {
        Key = key;
    }
}
