/*
 * Shows a help text passed in through its data.
 */
using UnityEngine;

public class HelpPopupData : PopupData 
{
	public string desc = string.Empty;

	public HelpPopupData( string s )
	{
		this.desc = s;
	}
}


public class HelpPopup : PopupUI
{
    public UILabel m_descLabel;

    public override void SetPopupInfo(PopupType popupType, PopupData popupData, System.Action okAction = null, System.Action cancelAction = null, System.Object param = null)
    {
		HelpPopupData data = popupData as HelpPopupData;
		if (data) 
		{
			// Text of one character or less leaves the label's existing text in place, so an empty
			// string is never written.
			if (data.desc.Length > 1)
			{
				if (m_descLabel)
				{
					m_descLabel.text = data.desc;
				}
			}
		}

        base.SetPopupInfo(popupType, popupData, okAction, cancelAction, param);
    }
}
