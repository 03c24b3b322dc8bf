/*
 * The weapon workshop: every weapon that has a recipe, in rows of DEFAULT_COL. Tapping one selects
 * it; the make button opens WeaponFactoryPopup with its recipe, where it is crafted.
 */
using System.Collections.Generic;
using UnityEngine;

public class WeaponFactoryUI : UI_Singleton<WeaponFactoryUI>
{
	public const int DEFAULT_COL = 4;

	public Transform m_makeButtonTrans;
	public ScrollViewGrid m_grid;

	public WeaponData SelectData { get; private set; }

	List<InventoryRowCell> m_rows = new List<InventoryRowCell>();

	void Start()
	{
		List<WeaponData> datas = WeaponTable.Datas.FindAll(d => 0 < d.RecipeID);
		if (0 < datas.Count) SelectData = datas[0];
		for (int i = 0; i < datas.Count && m_grid && m_grid.scrollViewItem; i += DEFAULT_COL)
		{
			InventoryRowCell row = Util.CreateObject<InventoryRowCell>(m_grid.cacheTransform, m_grid.scrollViewItem);
			if (row) m_rows.Add(row);
		}
		if (m_grid) m_grid.reposition();
		Refresh();
		// Arriving here from the factory step, the finger moves on to the make button.
		TutorialManager.Instance.CheckMakeWeaponTutorial();
	}

	void Refresh()
	{
		List<WeaponData> datas = WeaponTable.Datas.FindAll(d => 0 < d.RecipeID);
		for (int i = 0; i < m_rows.Count; i++)
		{
			m_rows[i].Show(datas.GetRange(i * DEFAULT_COL, Mathf.Min(DEFAULT_COL, datas.Count - i * DEFAULT_COL)), this);
		}
	}

	public void Select(InventoryCell cell)
	{
		SelectData = cell.WeaponData;
		Refresh();
	}

	public void onClickMakeWeapon()
	{
		if (SelectData)
		{
			PopupUI.ShowPopup(PopupType.WeaponFactoryPopup, new WeaponFactoryPopupData(SelectData));
		}
	}
}
