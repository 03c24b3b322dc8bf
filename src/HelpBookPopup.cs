/*
 * Shows a help book as page textures chosen by language: Korean uses m_textures and every other
 * language uses m_textures_eng. Start shows page 0 and makes each toggle change swap in the
 * texture at the selected index, so both arrays need at least as many entries as there are
 * toggles. The inner layer is revealed by showLayer after the opening width tween.
 */
using UnityEngine;

public class HelpBookPopup : PopupUI
{
    public GameObject m_layer;

    public Texture[] m_textures;
    public Texture[] m_textures_eng;

    public UITexture m_uiTexture;
    public dhToggleButtonsB m_toogleButtonB;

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

    void Start()
    {
        Texture[] rightTextures = m_textures_eng;
        if(LangPack.langType == LangPack.LangType.KOR)
        {
            rightTextures = m_textures;
        }

        if (m_uiTexture)
        {
            m_uiTexture.mainTexture = rightTextures[0];
        }

        if (m_toogleButtonB)
        {
            m_toogleButtonB.SetSelectIndex(0);
            m_toogleButtonB.OnChange = (index) =>
                {
                    Debug.Log(index);
                    if (m_uiTexture)
                    {
                        m_uiTexture.mainTexture = rightTextures[index];
                    }
                };
        }
    }
}
