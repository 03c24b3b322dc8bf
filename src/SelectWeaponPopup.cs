/*
 * Picks the weapon to take into a tower: the owned weapons that the tower admits, one shown at a
 * time; selecting hands the shown weapon to the data's callback and closes.
 */
using System;
using System.Collections.Generic;

public class SelectWeaponPopupData : PopupData
{
	public SelectWeaponPopupData(TowerData tower, Action<Weapon> select)
	{
		this.tower = tower;
		this.select = select;
	}

	public TowerData tower { get; protected set; }
	public Action<Weapon> select { get; protected set; }
}

public class SelectWeaponPopup : PopupUI
{
	public UILabel m_weaponLabel;

	private List<Weapon> m_weapons = new List<Weapon>();
	private int m_index;

	public override void Refresh()
	{
		SelectWeaponPopupData data = popupData as SelectWeaponPopupData;
		if (!data)
			return;
		m_weapons = InventoryManager.Instance.Weapons.FindAll(w => WeaponTable.isEnterTower(w.WeaponData.id, data.tower.id));
		if (m_weaponLabel)
			m_weaponLabel.text = m_index < m_weapons.Count ? m_weapons[m_index].WeaponData.name : string.Empty;
	}

	public void onClickNext()
	{
		if (0 < m_weapons.Count)
			m_index = (m_index + 1) % m_weapons.Count;
		Refresh();
	}

	public void onClickSelect()
	{
		SelectWeaponPopupData data = popupData as SelectWeaponPopupData;
		if (m_index >= m_weapons.Count)
			return;
		Weapon weapon = m_weapons[m_index];
		HideUI();
		data.select(weapon);
	}
}
