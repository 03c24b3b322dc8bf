/*
 * Sends the typed coupon code to the coupon manager and reports the outcome in a message popup.
 */
using UnityEngine;

public class CouponPopup : PopupUI {

    public UIInput m_input;

    /// <summary>
    /// Guards against double submission: it is cleared before a request and set back in the result
    /// callback, so clicks while a request is pending are ignored.
    /// </summary>
    private bool validSubmit = true;

    public override void SetPopupInfo(PopupType popupType, PopupData popupData, System.Action okAction = null, System.Action cancelAction = null, System.Object param = null)
    {
        base.SetPopupInfo(popupType, popupData, okAction, cancelAction, param);
    }

    public void onClick()
    {
        Debug.Log("onClick");
        // Empty input is never sent, and the click is simply ignored.
        if (m_input && validSubmit && 0 < m_input.value.Length)
        {
            validSubmit = false;
            CouponManager.Instance.Use(m_input.value, (result) =>
                {
                    validSubmit = true;
                    switch (result)
                    {
                        // The result's enum name doubles as the language-pack key for the message
                        // text; results other than these five show nothing.
                        case CouponResult.CouponSuccess:
                        case CouponResult.CouponSuccessAlready:
                        case CouponResult.CouponErrorNumber:
                        case CouponResult.CouponErrorDate:
						case CouponResult.PleaseCheckInternet:
                            CommonMessagePopupData data = new CommonMessagePopupData("WARNING", LangPack.Get(result.ToString()), UIWidget.Pivot.Center);
                            PopupUI.ShowPopup(PopupType.CommonMessagePopup, data);
                            break;
                    }
                }
            );
        }
    }
}
