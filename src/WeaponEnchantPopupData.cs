/*
 * Carries the weapon to enchant and an InventoryWeaponLayer reference, as PopupData for an enchant
 * popup.
 */
using LORDELIX;
using LORDELIX.UI;
using SimpleJSON;
using UnityEngine;

public class WeaponEnchantPopupData : PopupData
{
    public Weapon weapon;
    public InventoryWeaponLayer layer;

    public WeaponEnchantPopupData(Weapon weapon, InventoryWeaponLayer layer) : base()
    {
        this.weapon = weapon;
        this.layer = layer;
    }
}
