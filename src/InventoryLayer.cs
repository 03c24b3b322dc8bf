/// <summary>
/// 인벤토리 레이어
/// </summary>
using UnityEngine;
using System;

/// <summary>
/// Inventory layer.
/// </summary>
public class InventoryLayer : RHMonoBehaviour {
	/// <summary>
	/// The default col.
	/// </summary>
	public static int DEFAULT_COL = 7;	// 그리드 열의 기본 값

	/// <summary>
	/// The m_list view.
	/// </summary>
	public CUIListView m_ListView;

	/// <summary>
	/// The m_select cell.
	/// </summary>
	InventoryCell		m_selectCell;

	/// <summary>
	/// The m_select inventory object.
	/// </summary>
	protected	InventoryObject m_selectInventoyObject;
	/// <summary>
	/// Gets the select inventory object.
	/// </summary>
	/// <value>The select inventory object.</value>
	public InventoryObject	SelectInventoryObject	{
		get {
			return m_selectInventoyObject;
		}
	}

	/// <summary>
	/// The init.
	/// </summary>
	protected	bool	init = false;

	// Use this for initialization
	void Start () {
		// The list view gets its row content and row count from the two virtual callbacks.
		// Subclasses override them, and with the base versions the count is zero, so the list has
		// no rows.
		m_ListView.OnUpdateItem = OnUpdateItem;
		m_ListView.OnGetItemCount = OnGetItemCount;
		m_ListView.Init ();
	}

	// A tab redraws each time it shows, a frame later so that Start has wired the list view.
	void OnEnable () {
		Invoke ("Refresh", 0f);
	}

	/// <summary>
	/// Raises the update item event.
	/// </summary>
	/// <param name="index">Index.</param>
	/// <param name="go">Go.</param>
	public virtual void OnUpdateItem(int index, GameObject go) {
	}

	/// <summary>
	/// Raises the get item count event.
	/// </summary>
	/// <returns>The get item count.</returns>
	public virtual int OnGetItemCount() {
		return 0;
	}

	/// <summary>
	/// Refreshs the scroll view.
	/// </summary>
	public virtual void RefreshScrollView() {
		if (null != m_ListView) {
			m_ListView.Refresh ();
		}
	}

	/// <summary>
	/// Refreshs the select first weapon.
	/// </summary>
	public virtual void RefreshSelectFirstWeapon() {
		// Differs from a plain Refresh only by clearing init. The base Refresh is empty, so any
		// effect comes from an override that reads init.
		init = false;
		Refresh ();
	}

	/// <summary>
	/// Refresh this instance.
	/// </summary>
	public virtual void Refresh() {
	}

	/// <summary>
	/// Select the specified cell.
	/// </summary>
	/// <param name="cell">Cell.</param>
	public	virtual void Select(InventoryCell cell) {
		// null check
		if(null == cell) {
			// A null cell clears the selected object, but the previous cell keeps its selected
			// look and stays in m_selectCell.
			m_selectInventoyObject = null;
			return;
		}

		// new check
		if (SelectInventoryObject == cell.Object) {
			// Selecting any cell whose object is already selected does nothing, even if it is a
			// different cell.
			return;
		}

		// defselect
		if (m_selectCell) {
			// The old cell is unselected before the new one is selected, so at most one cell shows
			// as selected.
			m_selectCell.Unselect ();
		}

		// newselect
		if (cell) {
			cell.Select ();
		}
		m_selectCell = cell;

		// 갱신
		m_selectInventoyObject = cell.Object;
	}

	/// <summary>
	/// Show this instance.
	/// </summary>
	public void Show()
	{
		cacheGameObject.SetActive (true);
	}

	/// <summary>
	/// Hide this instance.
	/// </summary>
	public void Hide()
	{
		cacheGameObject.SetActive (false);
	}

	/// <summary>
	/// Selects the first cell.
	/// </summary>
	public void SelectFirstCell() {
		// 첫번째 셀 선택하기
		GameObject firstRow = m_ListView.GetItem (0);
		// Takes the first cell of the first row. If there is no such row or cell, the current
		// selection is left unchanged.
		if (firstRow) {
			InventoryRowCell rowCell = firstRow.GetComponent<InventoryRowCell> ();
			if (rowCell) {
				// 첫번째 셀
				InventoryCell firstCell = rowCell.GetCell (0);
				if (firstCell) {
					Select (firstCell);
				}
			}
		}
	}
}
