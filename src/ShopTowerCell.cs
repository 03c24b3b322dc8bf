/*
 * Shop cell for a tower-floor offer bought in a chosen quantity. Show labels the floor, hooks the
 * counter's loop sounds, and covers the cell until SMUser reports that floor as cleared. The
 * counter's OnChange and _SetLayout both price the button as unit price times count. Both click
 * handlers open ShopTowerConfirmPopup with the cell itself.
 */
using UnityEngine;
using SA.Common.Pattern;
using System;

/// <summary>
/// Shop cell.
/// </summary>
public class ShopTowerCell : AbstractShopCell
{
	public CountingButtonUI m_countingUI;
	public UILabel m_floorLabel;
	public GameObject m_coverObject;
	public UILabel m_coverLabel;

	//--------------------------------------------------------------------------------------------------------------------//

	void Start()
	{
		if(m_countingUI)
		{
			m_countingUI.Set(1, false);
			m_countingUI.OnChange = (v) =>
			{
				if(m_button)
				{
					m_button.SetValue(string.Format("{0}", Data.Price * v));
				}
			};
		}
	}

	//--------------------------------------------------------------------------------------------------------------------//

	#region Impletemtation Shop cell
	/// <summary>
	/// Refresh this instance.
	/// </summary>
	public override void Refresh()
	{
		_SetLayout();
	}
	#endregion

	/// <summary>
	/// Sets the counter and lays the cell out again, e.g. SetCounting(4) at Price 20 shows 80.
	/// </summary>
	public void SetCounting(int v)
	{
		if(m_countingUI)
		{
			m_countingUI.Set(v, false);
		}
		Refresh();
	}

	/// <summary>
	/// Show the specified data.
	/// </summary>
	/// <param name="popup">Popup.</param>
	/// <param name="data">Data.</param>
	public override void Show(ShopPopup popup, ShopData data, ShopLayerUI layerUI = null)
	{
		base.Show(popup, data);

		if(m_countingUI)
		{
			m_countingUI.OnPlayLoopSound = popup.PlayLoopSound;
			m_countingUI.OnStopLoopSound = popup.StopLoopSound;
			m_countingUI.SetShopPopup(popup);
		}

		if(m_floorLabel)
		{
			// The floor number plus "F", e.g. Index 5 shows "5F".
			m_floorLabel.text = string.Format("{0}F", Data.Index);
		}

		if(m_coverObject)
		{
			// The cover is shown while this floor's clear value is 0 or less.
			m_coverObject.SetActive(SMUser.Instance.GetTowerClear(data.Index) <= 0);
			if(m_coverLabel)
			{
				m_coverLabel.text = string.Format(LangPack.Get("ShopTowerLockText"), data.Index);
			}
		}
	}

	/// <summary>
	/// Sets the layout.
	/// </summary>
	protected override void _SetLayout()
	{
		base._SetLayout();

		if(Data && m_button && m_countingUI)
		{
			// Max with 1 keeps the unit price on show when the count is 0.
			m_button.SetValue(string.Format("{0}", Data.Price * Mathf.Max(1, m_countingUI.Count)));
		}
	}

	/// <summary>
	/// On click cell.
	/// </summary>
	public override void onClick()
	{
		base.onClick();

		ShopTowerConfirmPopupData popupData = new ShopTowerConfirmPopupData(this);	
		PopupUI.ShowPopup(PopupType.ShopTowerConfirmPopup, popupData);
	}

	/// <summary>
	/// On click cell.
	/// </summary>
	public void onClickInfo()
	{
		// Opens the same popup as onClick, after a button sound.
		SoundManager.instance.PlayUISound(SoundManager.SoundType.effect, SoundManager.effectSoundName.btn_main.ToString());
		ShopTowerConfirmPopupData popupData = new ShopTowerConfirmPopupData(this);
		PopupUI.ShowPopup(PopupType.ShopTowerConfirmPopup, popupData);
	}
}
