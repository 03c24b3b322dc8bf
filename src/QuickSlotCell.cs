/*
 * One quick-slot button that shows a weapon's color and icon with an equip mark. Clicks pass the
 * cell to the owning QuickSlotUI, and Select or Unselect drive the same equip mark directly.
 */
using UnityEngine;

public class QuickSlotCell : MonoBehaviour {

	public UISprite m_bgSprite;
	public UISprite m_iconSprite;
	public GameObject m_equipObject;

	public QuickSlotUI m_quickSlotUI;

	public int Index;

	public void Show(Weapon weapon, bool viewEquip)
	{
		// For a null weapon, the background keeps its last color while the icon is hidden.
		if (weapon)
		{
			if (m_bgSprite)
			{
				m_bgSprite.color = weapon.Data.BgColor;
			}
			
			if (m_iconSprite)
			{
				m_iconSprite.spriteName = weapon.Data.IconFileName;
			}
		}

		if (m_iconSprite)
		{
			m_iconSprite.cachedGameObject.SetActive(weapon);
		}

		if (m_equipObject)
		{
			// Requires an equipped character; the mark shows only when viewEquip is true and this
			// weapon is the equipped one.
			m_equipObject.SetActive(viewEquip && weapon == SMUser.Instance.EquipCharacter.equipWeapon);
		}
	}

	public void Select()
	{
		if (m_equipObject)
		{
			m_equipObject.SetActive(true);
		}
	}
	
	public void Unselect()
	{
		if (m_equipObject)
		{
			m_equipObject.SetActive(false);
		}
	}



	public void onClick()
	{
		SoundManager.instance.PlayUISound(SoundManager.SoundType.effect, SoundManager.effectSoundName.btn_main.ToString());

		if (m_quickSlotUI)
		{
			m_quickSlotUI.Select(this);
		}
	}
}
