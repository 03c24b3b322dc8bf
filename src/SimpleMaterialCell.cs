/*
 * Small icon cell for material or item data. Either Show overload activates the object, applies
 * the scale, tints the background and sets the sprite name, and Hide deactivates it.
 */
using UnityEngine;

public class SimpleMaterialCell : RHMonoBehaviour {

	//------------------------------------------------------------------------//
	public UISprite m_bgSprite;
	public UISprite m_iconSprite;

	//------------------------------------------------------------------------//
	public void Show(MaterialData data, Vector3 scale) {
		// data must be non-null, because both overloads read it without a check.
		cacheGameObject.SetActive (true);
		cacheTransform.localScale = scale;

		if (m_bgSprite) {
			m_bgSprite.color = data.BgColor;
		}
		if (m_iconSprite) {
			m_iconSprite.spriteName = data.IconFileName;
		}
	}

	public void Show(ItemData data, Vector3 scale) {
		cacheGameObject.SetActive (true);
		cacheTransform.localScale = scale;

		if (m_bgSprite) {
			m_bgSprite.color = data.BgColor;
		}
		if (m_iconSprite) {
			m_iconSprite.spriteName = data.IconFileName;
		}
	}

	public void Hide()
	{
		cacheGameObject.SetActive (false);
	}

}
