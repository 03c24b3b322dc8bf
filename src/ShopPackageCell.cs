/*
 * Shop cell for paid packages bought through the store billing layer. _SetLayout sets the info,
 * limit and tag widgets, derives a purchase count of 0 or 1 from SMUser flags, and disables the
 * price button once that count reaches 1. onClick sends id 13 and multi-reward packages to info
 * popups and buys the rest through OneStore or BillingManager. After a successful grant, it
 * refreshes this cell and, through the ShopLayerUI kept by Show, every cell in the layer.
 */
using System;
using UnityEngine;
using SA.Common.Pattern;

/// <summary>
/// Shop cell.
/// </summary>
public class ShopPackageCell : AbstractShopCell
{
	public GameObject m_tagObject;
	public GameObject m_infoObject;
	public GameObject m_countObject;
	public UILabel m_tagLabel;
	public UILabel m_valueLabel;

	/// <summary>
	/// Set in Show and may stay null, so every use checks it first.
	/// </summary>
	ShopLayerUI m_layerUI;

	/// <summary>
	/// Refresh this instance.
	/// </summary>
	public override void Refresh()
	{
		base.Refresh();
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

		m_layerUI = layerUI;
	}

	/// <summary>
	/// Sets the layout.
	/// </summary>
	protected override void _SetLayout()
	{
		base._SetLayout();

		if(Data)
		{
			if(m_infoObject)
			{
				// 패키지 아이템이 하나 이상이거나 광고제거 일 경우에만 정보버튼 표시
				m_infoObject.SetActive((Data.rewardTypes != null && 1 < Data.rewardTypes.Length) || Data.extraType == ShopData.ExtraType.Noads);
			}

			if(m_countObject)
			{
				// 구매제한이 있을 경우에만 카운트 표시
				m_countObject.SetActive(Data.extraType != ShopData.ExtraType.None);
			}

			if(m_tagObject)
			{
				m_tagObject.SetActive(0 < Data.TagText.Length);
			}

			if(0 < Data.TagText.Length && m_tagLabel)
			{
				m_tagLabel.text = Data.TagText;
			}

			// Stays 0 for extra types other than None and AttackSpeed, so their buttons stay
			// enabled.
			int purchaseCount = 0;
			if(Data.extraType == ShopData.ExtraType.None)
			{
				purchaseCount = SMUser.Instance.Noads ? 1 : 0;
			}
			else if(Data.extraType == ShopData.ExtraType.AttackSpeed)
			{
				purchaseCount = SMUser.Instance.UnlimitedAttackSpeed ? 1 : 0;
			}


			if(m_valueLabel)
			{
				m_valueLabel.text = string.Format(LangPack.Get("PurchaseCount"), purchaseCount);
			}



			if (Config.store == Config.Store.oneStore)
			{
				// Prices come from the OneStore product details. When none come back, the button
				// keeps its previous text and state.
				OneStore.ProductDetail detailInfo = OneStoreIapManger.Instance.GetProductDetail(Data.oneInappID);

				if (detailInfo != null)
				{

					m_button.SetValue(string.Format("KRW {0}",  detailInfo.price));
					m_button.Enabled = (1 > purchaseCount);
				}
			}
			else
			{

				// 구매정보
				BillingManager.ProductDetailInfo detailInfo = BillingManager.GetProductDetailInfo(Data.inappID);
				if (m_button)
				{
					// Rounds to two decimals, e.g. 1.199 shows as 1.2.
					m_button.SetValue(string.Format("{0} {1}", detailInfo.priceCurrencyCode, Math.Round(detailInfo.price, 2)));
					// 구매 가능 횟수 체크
					m_button.Enabled = (1 > purchaseCount);
				}
			}
		}
	}

	/// <summary>
	/// On click cell.
	/// </summary>
	public void onClickInfo()
	{
		SoundManager.instance.PlaySound(SoundManager.SoundType.effect, SoundManager.effectSoundName.btn_main.ToString());
		if (Data)
		{
			// 광고제거
			if(Data.id == 13)
			{
				// Both info popups get the same callback, which refreshes every cell of the layer.
				ShopInfoPopupData popupData = new ShopInfoPopupData(Data, () => {
					if(m_layerUI)
					{
						m_layerUI.RefreshAllCells();
					}
				});
				PopupUI.ShowPopup(PopupType.NoadsInfoPopup, popupData);
			}
			else
			{
				ShopInfoPopupData popupData = new ShopInfoPopupData(Data, () => {
					if(m_layerUI)
					{
						m_layerUI.RefreshAllCells();
					}
				});
				PopupUI.ShowPopup(PopupType.ShopInfoPopup, popupData);
			}
		}
	}

	/// <summary>
	/// On click cell.
	/// </summary>
	public override void onClick()
	{
		base.onClick();

		Debug.Log("Shop Package Cell Click");
		
		if(Data)
		{
			//패키지이거나 아이템이 2개이상일때 보상을 보여준다.
			// 광고제거
			if(Data.id == 13)
			{
				ShopInfoPopupData popupData = new ShopInfoPopupData(Data, () => {
					if(m_layerUI)
					{
						m_layerUI.RefreshAllCells();
					}
				});
				PopupUI.ShowPopup(PopupType.NoadsInfoPopup, popupData);
			}
			else if(Data.rewardTypes != null && 1 < Data.rewardTypes.Length)
			{
                ShopInfoPopupData popupData = new ShopInfoPopupData(Data, () => {
                    if (m_layerUI)
                    {
                        m_layerUI.RefreshAllCells();
                    }
                });
                PopupUI.ShowPopup(PopupType.ShopInfoPopup, popupData);
			}
			else
			{
				// 원스토어
				if (Config.store == Config.Store.oneStore)
				{
					// The busy indicator is hidden in the purchase callback, whatever the outcome.
					CommonIndicatorManager.Show();

					//결제정보 요청
					OneStoreIapManger.Instance.BuyProduct(Data, (success) =>
					{
						CommonIndicatorManager.Hide();

						if (success)
						{
							Refresh();
							if (m_layerUI)
							{
								m_layerUI.RefreshAllCells();
							}
						}
					});
				}
				else
				{
					// 구매 결과
					BillingManager.Purchase(Data.inappID, (result) => {
						if (result.isSuccess)
						{
							// On Android, the grant waits for the server to accept the purchase
							// token, and a refused receipt grants nothing.
							if (Application.platform == RuntimePlatform.Android)
							{
								// 구매 성공
								CommonIndicatorManager.Show();

								//결제정보 요청
								SMWWW.instance.SendReceipt(Data.inappID, result.Google_PurchaseInfo.Token, (success, data) =>
								{
									CommonIndicatorManager.Hide();

									if (success)
									{
										// 재화 지급
										SMUser.Instance.PurchaseShopCash(Data);

										// 완료 처리
										SMUser.Instance.CheckRestore();


										Refresh();
										if (m_layerUI)
										{
											m_layerUI.RefreshAllCells();
										}

										// Reports the purchase to analytics with the product id,
										// price, quantity 1 and KRW.
										IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.purchase(result.Google_PurchaseInfo.OrderId,
													Data.inappID,
													Data.inappID,
													Data.Price,
													1,
													IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.Currency.KR_KRW,
													string.Empty);
									}
								});

							}
							else if (Application.platform == RuntimePlatform.IPhonePlayer)
							{
								// On iOS the grant runs directly in the billing callback. A
								// success on any other platform grants nothing here.
								SMUser.Instance.PurchaseShopCash(Data);

								// 완료 처리
								SMUser.Instance.CheckRestore();
								Refresh();
								if (m_layerUI)
								{
									m_layerUI.RefreshAllCells();
								}

								string strCurrencyCode = AdBrixPluginIOS.AdBrixCurrencyName((int)AdBrixPluginIOS.Currency.KR_KRW);
								AdBrixPluginIOS.AdBrixPurchase(result.IOS_PurchaseInfo.Receipt,
										Data.inappID,
										Data.inappID,
										Data.Price,
										1,
										strCurrencyCode,
										string.Empty);
							}
						}
						// 구매 실패
						else
						{
							Debug.Log("Purchase Fail");
						}
					});
				}
			}
		}
	}
}
