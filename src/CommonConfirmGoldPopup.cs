/*
 * Shows a confirm prompt with a price. The data class holds a description, button text, amount and
 * price type, all set once in its constructor because the setters are protected. SetPopupInfo
 * keeps the data, sets the price icon and labels, realigns the price row and hides the inner
 * layer. finishedTweenWidth later reveals that layer through showLayer once the opening tween
 * ends.
 */
using UnityEngine;
using System;

public class CommonConfirmGoldPopupData : PopupData
{
	public CommonConfirmGoldPopupData(string desc, string okText, int value, PriceType priceType)
	{
		this.desc = desc;
		this.okText = okText;
		this.value = value;
		this.priceType = priceType;
	}

	public string okText { get; protected set; }
    public string desc { get; protected set; }
    public int value { get; protected set; }
    public PriceType priceType { get; protected set; }
}

public class CommonConfirmGoldPopup : PopupUI 
{
	public UISprite m_priceIconSprite;
	public UILabel m_descLabel;
	public UILabel m_valueLabel;
	public UILabel m_okLabel;
	public AlignTools m_priceAlignTools;

	public GameObject m_layer;

	/// <summary>
	/// Holds the data for the popup's lifetime; it is null when the passed data is of another type.
	/// </summary>
	private CommonConfirmGoldPopupData m_popupData;

    public override void SetPopupInfo(PopupType popupType, PopupData popupData, Action okAction = null, Action cancelAction = null, object param = null)
    {
		CommonConfirmGoldPopupData data = popupData as CommonConfirmGoldPopupData;
		m_popupData = data;

        // With null data or data of another type, the labels keep their previous text and the
        // layer is not hidden.
        if (data)
        {
			Util.SetUISpriteFileName(m_priceIconSprite, Util.GetPriceTypeIconFileName(data.priceType));

			if (m_descLabel)
			{
				m_descLabel.text = data.desc;
			}

			if (m_valueLabel)
			{
				m_valueLabel.text = string.Format( "{0}", data.value );
			}

			if (m_okLabel)
			{
				m_okLabel.text = data.okText;
			}

			// Alignment runs after the icon and value are set, so the row is aligned using their
			// final content.
			if (m_priceAlignTools)
			{
				m_priceAlignTools.SetAllign();
			}

			if (m_layer)
			{
				m_layer.SetActive(false);
			}
        }

        base.SetPopupInfo(popupType, popupData, okAction, cancelAction, param);
    }

    public void finishedTweenWidth()
    {
        Invoke("showLayer", 0f);
    }

    private void showLayer()
    {
        if (m_layer)
        {
            m_layer.SetActive(true);
        }
    }
}
