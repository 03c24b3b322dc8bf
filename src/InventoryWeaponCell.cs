/*
 * An inventory cell for weapons that also shows an equip mark when the bound object's key matches
 * the equipped character's weapon key.
 */
using UnityEngine;

public class InventoryWeaponCell : InventoryCell {

	public GameObject m_equipObject;

	public override void Show(InventoryObject obj, InventoryLayer inventoryLayer)
	{
		base.Show(obj, inventoryLayer);

		if (m_equipObject)
		{
			// Checks the character and obj first so the key comparison runs only when both exist.
			m_equipObject.SetActive(SMUser.Instance.EquipCharacter && obj && SMUser.Instance.EquipCharacter.equipWeapon.Key == obj.Key);
		}
	}
}
