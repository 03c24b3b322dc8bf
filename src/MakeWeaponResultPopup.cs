/*
 * Shows a newly made weapon with a grade-specific effect and lets the player equip it.
 * SetPopupInfo plays the result sound, keeps the data, shows the weapon info and loops the Spine
 * animation named after the weapon's grade. onClickEquip equips the stored weapon on the current
 * character and closes the popup.
 */
using UnityEngine;

public class MakeWeaponResultPopupData : PopupData
{
	public MakeWeaponResultPopupData(Weapon weapon)
	{
		this.weapon = weapon;
	}

	public Weapon weapon;
}

public class MakeWeaponResultPopup : PopupUI
{
    public WeaponInfoUI m_weaponInfoUI;
	public Spine.Unity.SkeletonAnimation m_effectSpine;
	public UIPanel m_layerPanel;

	private MakeWeaponResultPopupData m_popupData;

	public override void SetPopupInfo(PopupType popupType, PopupData popupData, System.Action okAction = null, System.Action cancelAction = null, System.Object param = null)
    {
		SoundManager.instance.PlaySound(SoundManager.SoundType.effect, SoundManager.effectSoundName.making_result.ToString(), false);
        MakeWeaponResultPopupData data = popupData as MakeWeaponResultPopupData;
		m_popupData = data;
        if(data && data.weapon)
        {
			if ( m_weaponInfoUI ) m_weaponInfoUI.Show(data.weapon);

			if (m_effectSpine)
			{
				m_effectSpine.Initialize(true);
				// The animation name is the grade's text form; if Grade is 3, for example, the
				// animation named "3" loops, so the skeleton needs one animation per grade.
				m_effectSpine.state.SetAnimation(0, string.Format("{0}",data.weapon.WeaponData.Grade) , true);
			}

			Util.SetSpineDepth(m_effectSpine, LowDepth + 1);
		}

		if (m_layerPanel != null)
        {
			m_layerPanel.depth = LowDepth + 2;
			m_layerPanel.sortingOrder = LowDepth + 2;
        }

        base.SetPopupInfo(popupType, popupData, okAction, cancelAction, param);
    }

	public void onClickEquip()
	{
		SoundManager.instance.PlaySound(SoundManager.SoundType.effect, SoundManager.effectSoundName.btn_main.ToString(), false);
		Debug.Log("onClickEquip");
		// With no valid data stored, the popup closes without equipping anything.
		if (m_popupData)
		{
			SMUser.Instance.EquipCharacter.EquipWeapon(m_popupData.weapon);
		}

		HideUI();
	}
}
