/*
 * Shows a titled message. The data class carries a title, a description and a pivot for the
 * description label, which defaults to center. SetPopupInfo copies all three into the labels.
 */
using UnityEngine;
using System;

public class CommonMessagePopupData : PopupData
{
	public CommonMessagePopupData(string title, string desc, UIWidget.Pivot pivot = UIWidget.Pivot.Center)
	{
		this.title = title;
		this.desc = desc;
        descPivot = pivot;
	}

    public string title { get; protected set; }
    public string desc { get; protected set; }

    public UIWidget.Pivot descPivot = UIWidget.Pivot.Center;
}

public class CommonMessagePopup : PopupUI
{
	public UILabel m_titleLabel;
	public UILabel m_descLabel;

    public override void SetPopupInfo(PopupType popupType, PopupData popupData, Action okAction = null, Action cancelAction = null, object param = null)
    {
        CommonMessagePopupData data = popupData as CommonMessagePopupData;

        if(data)
        {
			if (m_titleLabel)
			{
				m_titleLabel.text = data.title;
			}

			if (m_descLabel)
			{
				m_descLabel.text = data.desc;
                // The pivot is applied together with the text, so a pivot such as Left passed to
                // the constructor changes how the description aligns.
                m_descLabel.pivot = data.descPivot;
			}
        }

        base.SetPopupInfo(popupType, popupData, okAction, cancelAction, param);
    }


}
