/*
 * Shows a question with yes and no button texts taken from its data. SetPopupInfo fills the three
 * labels and hides the inner layer. The opening width tween's callback, finishedTweenWidth, then
 * schedules showLayer to reveal the layer, so the buttons appear only after the popup has widened.
 */
using UnityEngine;
using System;

public class CommonYesNoPopupData : PopupData
{
	public CommonYesNoPopupData(string desc, string yes, string no)
	{
		this.desc = desc;
		this.yes = yes;
		this.no = no;
	}

    public string desc { get; protected set; }
    public string yes { get; protected set; }
    public string no { get; protected set; }
}

public class CommonYesNoPopup : PopupUI
{
    public UILabel m_descLabel;
    public UILabel m_yesLabel;
    public UILabel m_noLabel;

    public GameObject m_layer;

    public override void SetPopupInfo(PopupType popupType, PopupData popupData, Action okAction = null, Action cancelAction = null, object param = null)
    {
        CommonYesNoPopupData data = popupData as CommonYesNoPopupData;

        // The layer is hidden only when data of this type is given; otherwise it keeps whatever
        // active state it had.
        if(data)
        {
            if (m_descLabel)
            {
                m_descLabel.text = data.desc;
            }

            if (m_layer)
            {
                m_layer.SetActive(false);
            }

            if (m_yesLabel)
            {
                m_yesLabel.text = data.yes;
            }
            
            if (m_noLabel)
            {
                m_noLabel.text = data.no;
            }
        }

        base.SetPopupInfo(popupType, popupData, okAction, cancelAction, param);
    }

    public void finishedTweenWidth()
    {
        Invoke("showLayer", 0f );
    }

    private void showLayer()
    {
        if (m_layer)
        {
            m_layer.SetActive(true);
        }
    }
}
