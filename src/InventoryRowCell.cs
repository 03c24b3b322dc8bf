/*
 * Fills one row of InventoryCells from a list of inventory objects, factory weapon data or owned
 * weapons. Each entry is shown in its column, and the remaining columns get null so those cells
 * hide. m_cells must be at least as long as the column count each overload uses.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class InventoryRowCell : RHMonoBehaviour {

	public InventoryCell[] m_cells;
	
	public void Show(List<InventoryObject> list, InventoryLayer inventoryLayer)
	{
		cacheGameObject.SetActive(true);
		
		for (int x = 0; x < InventoryLayer.DEFAULT_COL; x++)
		{
			if (x < list.Count)
			{
				m_cells[x].Show(list[x], inventoryLayer);
			}
			else
			{
				// The cast selects the InventoryObject overload; a bare null would be ambiguous
				// among the three Show methods.
				m_cells[x].Show((InventoryObject)null, inventoryLayer);
			}
		}
	}
	
	public void Show(List<WeaponData> list, WeaponFactoryUI factoryUI)
	{
		cacheGameObject.SetActive(true);

		// Uses the factory's column count rather than the inventory layer's.
		for (int x = 0; x < WeaponFactoryUI.DEFAULT_COL; x++)
		{
			if (x < list.Count)
			{
				m_cells[x].Show(list[x], factoryUI);
			}
			else
			{
				m_cells[x].Show((WeaponData)null, factoryUI);
			}
		}
	}
	public void Show(List<Weapon> list, Lorneren.isSelectWeaponDelegate selectDelegate, Action<InventoryCell> onClickCallback)
	{
		cacheGameObject.SetActive(true);
		
		for (int x = 0; x < WeaponFactoryUI.DEFAULT_COL; x++)
		{
			if (x < list.Count)
			{
				m_cells[x].Show(list[x], selectDelegate);
			}
			else
			{
				m_cells[x].Show((Weapon)null, selectDelegate);
			}
			
			// Every cell, including hidden fillers, gets the same click callback, which replaces
			// any earlier one.
			m_cells[x].OnClick = onClickCallback;
		}
	}
	
	public InventoryCell GetCell(int index)
	{
		if (index < m_cells.Length)
		{
			return m_cells[index];
		}
		return null;
	}
}
