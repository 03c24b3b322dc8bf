/*
 * A grid cell that can be bound three ways: to a WeaponData for the weapon factory, to an owned
 * Weapon with a selection predicate, or to an InventoryObject for the inventory layer. Each Show
 * stores its source, hides the cell when the source is null, sets the background color and icon,
 * and syncs the selection mark. Select, Unselect and Toggle keep isSelect and the mark in step. A
 * click notifies whichever of the inventory layer, factory UI and OnClick callback are set, in
 * that order.
 */
using UnityEngine;
using System;

public class InventoryCell : RHMonoBehaviour {

	public UISprite m_bgSprite;
	public UISprite m_iconSprite;
	public UISprite m_selectSprite;
	/// <summary>
	/// Assigned by the row that shows owned weapons; it is called after any layer or factory
	/// notification.
	/// </summary>
	public Action<InventoryCell> OnClick;

	private InventoryObject m_object;
	private InventoryLayer m_inventoryLayer;
	private WeaponFactoryUI m_factoryUI;

	/***************
	 * WeaponData
	 ***************/
	private WeaponData m_weaponData;
	#region WeaponData
	public WeaponData WeaponData
	{
		get { return m_weaponData; }
	}
	/// <summary>
	/// Selection is synced only when data is non-null and a factoryUI is given, so a hidden cell
	/// keeps its previous selection state.
	/// </summary>
	public void Show(WeaponData data, WeaponFactoryUI factoryUI)
	{
		m_weaponData = data;
		m_factoryUI = factoryUI;

		cacheGameObject.SetActive(data);

		if (data)
		{
			if (m_bgSprite)
			{
				m_bgSprite.color = data.BgColor;
			}
			
			if (m_iconSprite)
			{
				m_iconSprite.spriteName = data.IconFileName;
			}
			
			if (factoryUI)
			{
				if (factoryUI.SelectData == data)
				{
					Select();
				}
				else
				{
					Unselect();
				}
			}
		}
	}
	#endregion WeaponData

	/***************
	 * Weapon
	 ***************/
	private Weapon m_weapon;
	#region Weapon
	public Weapon weapon
	{
		get { return m_weapon; }
	}
	/// <summary>
	/// selectDelegate is called for each non-null weapon, so it must be non-null whenever weapon
	/// is.
	/// </summary>
	public void Show(Weapon weapon, Lorneren.isSelectWeaponDelegate selectDelegate)
	{
		m_weapon = weapon;
		
		cacheGameObject.SetActive(weapon);
		
		if (weapon)
		{
			if (m_bgSprite)
			{
				m_bgSprite.color = weapon.WeaponData.BgColor;
			}
			
			if (m_iconSprite)
			{
				m_iconSprite.spriteName = weapon.WeaponData.IconFileName;
			}
			
			if (selectDelegate(weapon))
			{
				Select();
			}
			else
			{
				Unselect();
			}
		}
	}
	#endregion
	/// <summary>
	/// Virtual so that subclasses can add a count or an equip mark after this runs.
	/// </summary>
	public virtual void Show(InventoryObject obj, InventoryLayer inventoryLayer)
	{
		m_inventoryLayer = inventoryLayer;
		m_object = obj;
		
		cacheGameObject.SetActive(obj);
		
		// This also checks obj.Data, so an object without data is shown but keeps its previous
		// color and icon.
		if (obj && obj.Data != null)
		{
			if (m_bgSprite)
			{
				m_bgSprite.color = obj.Data.BgColor;
			}
			
			if (m_iconSprite)
			{
				m_iconSprite.spriteName = obj.Data.IconFileName;
			}
		}
		
		if (inventoryLayer)
		{
			// Compares against the Object property, which was just set to obj, so a null obj
			// matches a null layer selection and is selected.
			if (inventoryLayer.SelectInventoryObject == Object)
			{
				Select();
			}
			else
			{
				Unselect();
			}
		}
	}
	public InventoryObject Object
	{
		get { return m_object; }
	}

	public bool isSelect { get; protected set; }
	
	public void Toggle()
	{
		if (isSelect)
		{
			Unselect();
		}
		else
		{
			Select();
		}
	}

	public void Select()
	{
		isSelect = true;

		if (m_selectSprite)
		{
			m_selectSprite.cachedGameObject.SetActive(true);
			m_selectSprite.color = Color.white;
		}
	}

	public void Unselect()
	{
		isSelect = false;

		if (m_selectSprite)
		{
			m_selectSprite.cachedGameObject.SetActive(false);
		}
	}


	
	public void onClick()
	{
		SoundManager.instance.PlaySound(SoundManager.SoundType.effect, SoundManager.effectSoundName.btn_main.ToString());

		if (m_inventoryLayer)
		{
			m_inventoryLayer.Select(this);
		}
		if (m_factoryUI)
		{
			m_factoryUI.Select(this);
		}
		if (OnClick != null)
		{
			OnClick(this);
		}
	}
}
