/*
 * Shows a reward confirmation from a data object holding a description, button text and an integer
 * value. SetPopupInfo copies these into their labels and then aligns them.
 */
using UnityEngine;
using System;

public class CommonDiaRewardConfirmPopupData : PopupData
{
    public string desc;
    public string button;
    public int value;

    public CommonDiaRewardConfirmPopupData(string desc, string button, int value)
    {
        this.desc = desc;
        this.button = button;
        this.value = value;
    }

}


public class CommonDiaRewardConfirmPopup : PopupUI
{
    public UILabel m_descLabel;
    public UILabel m_buttonLabel;
    public UILabel m_valueLabel;
    public AlignTools m_alignTools;

    public override void SetPopupInfo(PopupType popupType, PopupData popupData, Action okAction = null, Action cancelAction = null, object param = null)
    {
        CommonDiaRewardConfirmPopupData data = popupData as CommonDiaRewardConfirmPopupData;

        // When the data is null or of another type, every label keeps its old text and only the
        // base setup runs.
        if (data)
        {
            if (m_descLabel)
            {
                m_descLabel.text = data.desc;
            }

            if (m_buttonLabel)
            {
                m_buttonLabel.text = data.button;
            }

            if (m_valueLabel)
            {
                // The value uses the default integer format, so 1500 shows as 1500 without group
                // separators.
                m_valueLabel.text = string.Format( "{0}", data.value );
            }

            // Alignment comes last, after all three labels have their new text.
            if (m_alignTools)
            {
                m_alignTools.SetAllign();
            }
        }

        base.SetPopupInfo(popupType, popupData, okAction, cancelAction, param);
    }


}
