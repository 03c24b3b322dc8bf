/*
 * Small icon cell for a weapon. It hides itself when given no data, and otherwise tints its
 * background and sets the weapon sprite.
 */
using UnityEngine;

public class SimpleWeaponCell : RHMonoBehaviour {

	//------------------------------------------------------------------------//
	public UISprite m_bgSprite;
	public UISprite m_iconSprite;

	//------------------------------------------------------------------------//
	public void Show(WeaponData data) {
		// The data's bool conversion drives visibility, so null hides the cell and skips the
		// updates below.
		cacheGameObject.SetActive (data);

		if (data) {
			if (m_bgSprite) {
				m_bgSprite.color = data.BgColor;
			}
			if (m_iconSprite) {
				m_iconSprite.cachedGameObject.SetActive(data);
				m_iconSprite.spriteName = data.IconFileName;
			}
		}
	}

	public void Hide()
	{
		cacheGameObject.SetActive (false);
	}

}
