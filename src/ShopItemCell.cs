/*
 * Shop cell for buying an item in a chosen quantity. A CountingButtonUI holds the count. Its
 * OnChange handler, set in Start, and the layout both price the button as unit price times count.
 * Show sends the counter's loop sounds to the popup. onClick confirms count times price, asks
 * SMUser to buy, and shows the diamond-shortage popup when the purchase is refused.
 */
using UnityEngine;
using SA.Common.Pattern;
using System;

/// <summary>
/// Shop cell.
/// </summary>
public class ShopItemCell : AbstractShopCell
{
	public CountingButtonUI m_countingUI;
	public GameObject m_limitObject;
	public UILabel m_limitTitle;
	public UILabel m_limitCountLabel;

	public GameObject m_tagObject;
	public UILabel m_tagLabel;

	//--------------------------------------------------------------------------------------------------------------------//

	void Start()
	{
		if(m_countingUI)
		{
			// The counter starts at 1, and each change reprices the button, e.g. Price 50 and
			// count 3 show 150.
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

	/// <summary>
	/// Refresh this instance.
	/// </summary>
	public void Refresh()
	{
		_SetLayout();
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
	}

	/// <summary>
	/// Sets the layout.
	/// </summary>
	protected override void _SetLayout()
	{
		base._SetLayout();

		if(Data)
		{
			if(m_button && m_countingUI)
			{
				// Max with 1 keeps the single-unit price on show when the count is 0.
				m_button.SetValue(string.Format("{0}", Data.Price * Mathf.Max(1, m_countingUI.Count)));
				// Any price type other than Gold gets the diamond icon.
				m_button.SetIconSpriteName(Data.priceType == PriceType.Gold ? "gold" : "dia");
			}

			if(m_tagObject)
			{
				m_tagObject.SetActive(0 < Data.TagText.Length);
			}

			if(0 < Data.TagText.Length && m_tagLabel)
			{
				m_tagLabel.text = Data.TagText;
			}
		}
	}

	/// <summary>
	/// On click cell.
	/// </summary>
	public override void onClick()
	{
		base.onClick();

		// With a count of 0 or no counter, a click does nothing beyond the base handler.
		if(Data && m_countingUI && 0 < m_countingUI.Count)
		{
			int count = m_countingUI.Count;

			CommonConfirmGoldPopupData confirmPopupData = new CommonConfirmGoldPopupData(string.Format(LangPack.Get("PurchaseConfirmDesc"), Data.name, count), LangPack.Get("Confirm"), count * Data.Price, Data.priceType);
			PopupUI.ShowPopup(PopupType.CommonConfirmGoldPopup, confirmPopupData,
				() => {
					// 상점 아이템 구입을 시도한다.
					if(SMUser.Instance.PurchaseShop(Data, count))
					{
						// 사운드
						SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "get_gold", false);
					}
					else
					{
						// Any false result from PurchaseShop leads here, whatever the price type.
						ShopInducePopupData popupData = new ShopInducePopupData("WARNING", LangPack.Get("LackDia"));
						PopupUI.ShowPopup(PopupType.ShopInducePopup, popupData,
							() => {
								// 상점 팝업이 열려있을 경우 다이아 메뉴로 바꿔놓는다.
								if(SMUser.Instance.ShopPopup)
								{
									SMUser.Instance.ShopPopup.SetTabMenu(ShopPopup.ShopTabMenu.Dia);
								}
							});
					}
				});
		}
	}
}
