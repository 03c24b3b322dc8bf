/*
 * Fills a fixed set of cells with what a stage level can drop: materials first, then other items,
 * each at 0.39 scale, before the grid is repositioned. Entries beyond the number of cells are
 * skipped, and cells after the last filled one are left as they were.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 드랍 아이템 목록 UI
/// </summary>
public class DropItemListUI : MonoBehaviour
{
	/// <summary>
	/// The m_cells.
	/// </summary>
	public	SimpleMaterialCell[]	m_cells;

	/// <summary>
	/// The m_grid.
	/// </summary>
	public UIGrid m_grid;

	/// <summary>
	/// Show the specified towerData and level.
	/// </summary>
	/// <param name="towerData">Tower data.</param>
	/// <param name="level">Level.</param>
	public void Show(TowerData towerData, StageLevel level) {
		// 재료 아이템
		List<int>	materialList = towerData.GetDropMaterialList(level);
		int cellIndex = 0;
		for(int i=0; materialList.Count > i; i++) {
			// Items share the same running cellIndex, so they only get cells that the materials
			// left free.
			if(cellIndex < m_cells.Length) {
				m_cells [cellIndex].Show ( MaterialTable.GetData (materialList [i]), new Vector3(0.39f, 0.39f, 1.0f));
				++cellIndex;
			}
		}

		// 기타 아이템
		List<int> itemList = towerData.GetDropItemList (level);
		for(int i=0; itemList.Count > i; i++) {
			if(cellIndex < m_cells.Length) {
				m_cells [cellIndex].Show (ItemTable.GetData (itemList [i]), new Vector3(0.39f, 0.39f, 1.0f));
				++cellIndex;
			}
		}

		if(m_grid) {
			m_grid.Reposition ();
		}
	}
}
