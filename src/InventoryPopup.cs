/*
 * Opens the inventory on its first tab and wires the tab buttons so that a change hides every
 * layer and then shows the one at the chosen index.
 */
using UnityEngine;

public class InventoryPopup : PopupUI {

    public dhToggleButtonsB m_menus;

    public InventoryLayer[] m_layers;

    private InventoryLayerType m_selectLayerType = InventoryLayerType.None;

    public override void SetPopupInfo(PopupType popupType, PopupData popupData, System.Action okAction = null, System.Action cancelAction = null, System.Object param = null)
    {
        if (m_menus)
        {
            m_menus.SetSelectIndex(0);
            m_menus.OnChange = (index) =>
                {
                    // The toggle index serves both as an InventoryLayerType value and as an index
                    // into m_layers, so tab order, enum order and layer order have to match.
                    m_selectLayerType = (InventoryLayerType)index;

                    for (int i = 0; i < m_layers.Length; ++i)
                    {
                        m_layers[i].Hide();
                    }

                    m_layers[index].Show();
                };
        }

        base.SetPopupInfo(popupType, popupData, okAction, cancelAction, param);
    }
}
