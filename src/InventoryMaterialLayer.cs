/*
 * The material tab of the inventory (InventoryLayerType.Material): the owned materials, then the
 * owned items, in rows of DEFAULT_COL; the selected one's card shows in MaterialInfoUI or
 * ItemInfoUI. Refresh redraws the rows and selects the first entry when the selection is gone.
 */
using System.Collections.Generic;
using UnityEngine;

public class InventoryMaterialLayer : InventoryLayer
{
	public MaterialInfoUI m_materialInfoUI;
	public ItemInfoUI m_itemInfoUI;

	List<InventoryObject> Objects
	{
		get
		{
			List<InventoryObject> list = new List<InventoryObject>();
			foreach (SMMaterial material in InventoryManager.Instance.Materials.Values)
				if (0 < material.Count) list.Add(material);
			foreach (Item item in ItemManager.Instance.Items.Values)
				if (0 < item.Count) list.Add(item);
			return list;
		}
	}

	public override void OnUpdateItem(int index, GameObject go)
	{
		InventoryRowCell row = go.GetComponent<InventoryRowCell>();
		if (row)
		{
			List<InventoryObject> objects = Objects;
			row.Show(objects.GetRange(index * DEFAULT_COL, Mathf.Min(DEFAULT_COL, objects.Count - index * DEFAULT_COL)), this);
		}
	}

	public override int OnGetItemCount()
	{
		return (Objects.Count + DEFAULT_COL - 1) / DEFAULT_COL;
	}

	public override void Refresh()
	{
		RefreshScrollView();
		if (null == SelectInventoryObject || !Objects.Contains(SelectInventoryObject))
		{
			m_selectInventoyObject = null;
			SelectFirstCell();
		}
		ShowInfo();
	}

	public override void Select(InventoryCell cell)
	{
		base.Select(cell);
		ShowInfo();
	}

	void ShowInfo()
	{
		if (m_materialInfoUI) m_materialInfoUI.Show(SelectInventoryObject as SMMaterial);
		if (m_itemInfoUI) m_itemInfoUI.Show(SelectInventoryObject as Item);
	}
}
