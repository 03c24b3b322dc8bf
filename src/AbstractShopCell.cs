/*
 * Base class for a shop list cell. Show stores the shop data, activates the object and fills the
 * name, description and icon through _SetLayout, while Hide deactivates it; status records which
 * of the two ran last. Subclasses override the virtual steps, and onClick here only plays the
 * button sound.
 */
using UnityEngine;

public class AbstractShopCell : RHMonoBehaviour
{
	[HideInInspector]
	public ShopData Data;

    public UILabel m_nameLabel;
    public UILabel m_descLabel;

    public UISprite m_iconSprite;
    public UISprite m_tagSprite;

	public dhUIButton m_button;

    [HideInInspector]
    public Status status = Status.Hide;

    public enum Status
    {
        Show = 0,
        Hide
    }

    public virtual void Show(ShopPopup popup, ShopData data, ShopLayerUI layerUI = null)
    {
        status = Status.Show;
        cacheGameObject.SetActive(true);
		Data = data;

        _SetLayout();
    }

    public virtual void Hide()
    {
        status = Status.Hide;
        cacheGameObject.SetActive(false);
    }

    protected virtual void _SetLayout()
    {
        if (Data)
        {
			if(m_nameLabel)
				m_nameLabel.text = Data.name;

            if (m_descLabel)
            {
                // The description object is shown only when its text is longer than one character.
                m_descLabel.cachedGameObject.SetActive(1 < Data.descript.Length);
                m_descLabel.text = Data.descript;
            }

            Util.SetUISpriteFileName(m_iconSprite, Data.IconFileName);
        }
    }

    public virtual void onClick()
    {
        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, SoundManager.effectSoundName.btn_main.ToString(), false);
    }

    public virtual void Refresh()
    {
    }
}
