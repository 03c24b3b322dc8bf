/*
 * Opens the collection popup with its first layer shown; when the layer array is null or empty, no
 * layer is shown and the popup still opens.
 */
using UnityEngine;

public class CollectPopup : PopupUI
{
    public CollectLayer[] m_layers;

    public override void SetPopupInfo(PopupType popupType, PopupData popupData, System.Action okAction = null, System.Action cancelAction = null, System.Object param = null)
    {
        if (null != m_layers && 0 < m_layers.Length)
        {
            m_layers[0].Show();
        }
    
        base.SetPopupInfo(popupType, popupData, okAction, cancelAction, param);
    }
}
