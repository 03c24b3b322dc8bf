/// <summary>
/// 아이템 정보 UI
/// </summary>
using UnityEngine;

/// <summary>
/// Item info U.
/// </summary>
public class ItemInfoUI : RHMonoBehaviour
{
	/// <summary>
	/// The m_icon sprite.
	/// </summary>
	public UISprite m_iconSprite;
	/// <summary>
	/// The m_name label.
	/// </summary>
	public UILabel m_nameLabel;
	/// <summary>
	/// The m_count label.
	/// </summary>
	public UILabel m_countLabel;
	/// <summary>
	/// The m_desc label.
	/// </summary>
	public UILabel m_descLabel;

	/// <summary>
	/// Show the specified item.
	/// </summary>
	/// <param name="item">Item.</param>
	public void Show(Item item) {
		// The panel is visible only for an item with a count above zero. An item with a count of 0
		// or less still gets its icon and labels filled while hidden, and a null item leaves them
		// unchanged.
		cacheGameObject.SetActive (null != item && 0 < item.Count);
		if (null != item) {
			Util.SetUISpriteFileName (m_iconSprite, item.Data.ImageFileName);
			if (m_nameLabel) {
				m_nameLabel.text = item.Data.name;
			}
			if (m_countLabel) {
				m_countLabel.text = string.Format ("{0}", item.Count);
			}
			if (m_descLabel) {
				m_descLabel.text = item.Data.descript;
			}
		}
	}
}
