/*
 * Fills one row of the collection grid. For each of InventoryLayer.DEFAULT_COL columns it shows
 * the matching list entry, or null when the list is shorter, so 3 entries in a wider row leave the
 * remaining cells hidden. m_cells must hold at least DEFAULT_COL cells.
 */
using UnityEngine;
using System.Collections.Generic;

public class CollectWeaponRowCell : RHMonoBehaviour {

	public CollectWeaponCell[] m_cells;
	
	public void Show(List<WeaponData> list, CollectWeaponLayer layer)
	{
		cacheGameObject.SetActive(true);
		
		for (int x = 0; x < InventoryLayer.DEFAULT_COL; x++)
		{
			if (x < list.Count)
			{
				m_cells[x].Show(list[x], layer);
			}
			else
			{
				m_cells[x].Show(null, null);
			}
		}
	}
	
	/// <summary>
	/// Returns null when the index is at or past the array length.
	/// </summary>
	public CollectWeaponCell GetCell(int index)
	{
		if (index < m_cells.Length)
		{
			return m_cells[index];
		}
		return null;
	}
}
