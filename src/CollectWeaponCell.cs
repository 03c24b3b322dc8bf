/*
 * Shows one weapon in the collection grid and tracks whether it is selected. Show binds the
 * WeaponData and the owning layer, and it hides the cell when the data is null. It fills the color
 * and icon, marks the weapon complete or in progress from the collected weapon's max-enchant
 * state, and syncs the selection mark with the layer's SelectWeaponData. Clicks leave selection to
 * the layer.
 */
using UnityEngine;

public class CollectWeaponCell : RHMonoBehaviour {

	public UISprite m_bgSprite;
	public UISprite m_iconSprite;
	public UISprite m_frameSprite;
	public UISprite m_selectSprite;

	public GameObject m_completeObject;
	public GameObject m_propertyObject;

	private WeaponData m_weaponData;
	private CollectWeaponLayer m_layer;

	public bool isSelect { get; protected set; }

	public WeaponData WeaponData
	{
		get { return m_weaponData; }
	}
	public void Show(WeaponData weaponData, CollectWeaponLayer layer)
	{
		m_weaponData = weaponData;
		m_layer = layer;

		// A null weaponData hides the whole cell, using Unity object truthiness as the bool.
		cacheGameObject.SetActive(weaponData);

		if (weaponData)
		{
			if (m_bgSprite)
			{
				m_bgSprite.color = weaponData.BgColor;
			}
			
			if (m_iconSprite)
			{
				m_iconSprite.spriteName = weaponData.IconFileName;
			}

			Weapon weapon = DH_Singleton<CollectManager>.Instance.GetWeapon(weaponData.id);

			if (weapon)
			{
				if (m_completeObject)
				{
					m_completeObject.SetActive(weapon.isMaxEnchant);
				}
			}

			// Runs even when the weapon is not collected, so a null weapon hides this object; in
			// that case the complete mark keeps its previous state.
			if (m_propertyObject)
			{
				m_propertyObject.SetActive(weapon && weapon.isMaxEnchant == false);
			}
		}

		// A null layer, as passed for filler cells, leaves the selection state untouched.
		if (layer)
		{
			if (layer.SelectWeaponData == weaponData)
			{
				Select();
			}
			else
			{
				Unselect();
			}
		}
	}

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

		if (m_layer)
		{
			m_layer.Select(this);
		}
	}
}
