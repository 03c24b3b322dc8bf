/*
 * Fills one material panel from an SMMaterial: icon texture and sprite, name, owned count, and a
 * slash-separated list of the weapons that WeaponTable links to the material id. The panel is
 * hidden when the material is null or its count is zero or less, but the labels are still filled
 * for any non-null material.
 */
using UnityEngine;
using System.Collections.Generic;

public class MaterialInfoUI : RHMonoBehaviour {
    public UITexture m_iconTexture;
    public UISprite m_iconSprite;
    public UILabel m_nameLabel;
    public UILabel m_countLabel;
    public UILabel m_gainWeaponLabel;

    public void Show( SMMaterial material ) {
        cacheGameObject.SetActive( null != material && 0 < material.Count );

        if ( null != material ) {
            if ( m_iconTexture ) {
                Texture2D t = ResourcesManager.LoadAsset<Texture2D>( AssetManager.AssetBundleType.Texture, string.Format( "UITexture/meterial/material_{0}", material.Data.id ) );

                m_iconTexture.mainTexture = t;
            }

            Util.SetUISpriteFileName( m_iconSprite, material.Data.ImageFileName );

            if ( m_nameLabel ) {
                m_nameLabel.text = material.Data.name;
            }

            if ( m_countLabel ) {
                m_countLabel.text = string.Format( "{0}", material.Count );
            }

            if ( m_gainWeaponLabel ) {
                System.Text.StringBuilder t = new System.Text.StringBuilder();

                List<WeaponData> wList = WeaponTable.GetGainMaterial( material.Data.id );

                // The separator goes before every name except the first, so weapons A, B and C
                // give "A/ B/ C". An empty list leaves the label blank.
                for( int i = 0; i < wList.Count; i++ ) {
                    if ( 0 < t.Length ) {
                        t.Append( "/ " );
                    }

                    t.Append( wList[i].name );
                }

                m_gainWeaponLabel.text = t.ToString();
            }
        }
    }
}
