/*
 * An inventory cell for stackable materials: after the base display, it writes the object's count
 * into a label when an object is bound.
 */
using UnityEngine;

public class InventoryMaterialCell : InventoryCell {

	public UILabel m_countLabel;

	public override void Show(InventoryObject obj, InventoryLayer inventoryLayer)
	{
		base.Show(obj, inventoryLayer);

		if (obj && m_countLabel)
		{
			m_countLabel.text = $"{Object.Count}";
		}
	}
}
