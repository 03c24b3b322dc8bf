/*
 * Confirms quitting: onClick saves the last connect time, triggers the offline reward push and
 * ends the IGAWorks session before quitting, so all three happen before the app closes.
 */
using UnityEngine;

public class QuitPopup : PopupUI {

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

    public void onClick()
    {
		SMUser.Instance.SaveLastConnectTime();
		SMUser.Instance.OfflineRewardPush();
		IgaworksUnityAOS.IgaworksUnityPluginAOS.Common.endSession();

        Application.Quit ();
    }


}
