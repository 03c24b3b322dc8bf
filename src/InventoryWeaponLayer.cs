/*
 * The weapon tab of the inventory: the owned weapons in rows of DEFAULT_COL, the selected one's
 * card, and buttons to equip it, enchant it, read where its materials drop, or destroy it.
 * Refresh redraws the rows and the card; after a reset of init the first weapon is selected.
 */
using System.Collections.Generic;
using UnityEngine;

public class InventoryWeaponLayer : InventoryLayer
{
	public WeaponInfoUI m_weaponInfoUI;
	// The quick slots in Select mode: a tapped slot takes the weapon tapped next.
	public QuickSlotUI m_quickSlotUI;

	List<Weapon> Weapons { get { return DH_Singleton<InventoryManager>.Instance.Weapons; } }

	Weapon SelectWeapon { get { return m_selectInventoyObject as Weapon; } }

	public override void OnUpdateItem(int index, GameObject go)
	{
		InventoryRowCell row = go.GetComponent<InventoryRowCell>();
		if (row)
		{
			List<InventoryObject> list = new List<InventoryObject>();
			for (int i = index * DEFAULT_COL; i < Weapons.Count && i < (index + 1) * DEFAULT_COL; i++)
			{
				list.Add(Weapons[i]);
			}
			row.Show(list, this);
		}
	}

	public override int OnGetItemCount()
	{
		return (Weapons.Count + DEFAULT_COL - 1) / DEFAULT_COL;
	}

	public override void Refresh()
	{
		RefreshScrollView();
		if (!init || null == SelectWeapon || !Weapons.Contains(SelectWeapon))
		{
			init = true;
			m_selectInventoyObject = null;
			SelectFirstCell();
		}
		ShowInfo();
	}

	public override void Select(InventoryCell cell)
	{
		base.Select(cell);
		if (m_quickSlotUI) m_quickSlotUI.SetSelectSlotWeapon(SelectWeapon);
		ShowInfo();
	}

	void ShowInfo()
	{
		if (m_weaponInfoUI && SelectWeapon) m_weaponInfoUI.Show(SelectWeapon);
	}

	public void onClickEquip()
	{
		if (SelectWeapon && SMUser.Instance.EquipCharacter)
		{
			SMUser.Instance.EquipCharacter.EquipWeapon(SelectWeapon, true);
			RefreshScrollView();
		}
	}

	public void onClickEnchant()
	{
		if (SelectWeapon)
		{
			PopupUI.ShowPopup(PopupType.WeaponEnchantPopup, new WeaponEnchantPopupData(SelectWeapon, this));
		}
	}

	public void onClickInfo()
	{
		if (SelectWeapon)
		{
			PopupUI.ShowPopup(PopupType.WeaponInfoPopup, new WeaponInfoPopupData(SelectWeapon.WeaponData));
		}
	}

	public void onClickDestroy()
	{
		if (SelectWeapon && !SelectWeapon.WeaponData.Indestructible)
		{
			DH_Singleton<QuickSlotManager>.Instance.CheckDestroyWeapon(SelectWeapon);
			DH_Singleton<InventoryManager>.Instance.DestroyWeapon(SelectWeapon);
			RefreshSelectFirstWeapon();
		}
	}
}
