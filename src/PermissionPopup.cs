/*
 * Reveals its inner layer through showLayer once the popup's opening width tween calls
 * finishedTweenWidth.
 */
using UnityEngine;

public class PermissionPopup : PopupUI {


    public GameObject m_layer;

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
