/*
 * A shop cell for a diamond product bought with real money. _SetLayout extends the base layout
 * with the reward text, an optional tag and a price taken from the active store's product details,
 * and Refresh reruns it. onClick starts a purchase through the configured store. On the default
 * path, Android sends the receipt to the server before the reward is granted, while iOS grants the
 * reward directly on store success. The cell is then refreshed and the purchase reported to an
 * analytics plugin.
 */
using UnityEngine;

public class ShopDiaCell : AbstractShopCell
{
	public GameObject m_tagObject;
	public UILabel m_tagLabel;
	public UILabel m_valueLabel;

	public void Refresh()
	{
		_SetLayout();
	}

	public override void Show(ShopPopup popup, ShopData data, ShopLayerUI layerUI = null)
	{
		base.Show(popup, data);
	}

	protected override void _SetLayout ()
	{
		base._SetLayout ();
		if (Data)
		{
			if (m_valueLabel)
			{
				m_valueLabel.text = Data.RewardText;
			}

			if (m_tagObject)
			{
				// A non-empty TagText shows the tag object and sets its label; an empty one hides
				// the tag and leaves the label untouched.
				m_tagObject.SetActive(0 < Data.TagText.Length);
			}
			if (0 < Data.TagText.Length)
			{
				if (m_tagLabel)
				{
					m_tagLabel.text = Data.TagText;
				}
			}
			
			if (Config.store == Config.Store.oneStore)
			{
				// Under the oneStore configuration the price is the product price prefixed with
				// KRW; a missing detail leaves the button text as it was.
				OneStore.ProductDetail productDetail = OneStoreIapManger.Instance.GetProductDetail(Data.oneInappID);
				if(productDetail != null)
					m_button.SetValue(string.Format("KRW {0}", productDetail.price));
			}
			else
			{
				BillingManager.ProductDetailInfo productDetailInfo = BillingManager.GetProductDetailInfo(Data.inappID);
				// Otherwise the button shows the currency code, then the price rounded to two
				// places, so 1.199 in USD shows as "USD 1.2".
				if( m_button) m_button.SetValue(string.Format("{0} {1}", productDetailInfo.priceCurrencyCode, System.Math.Round(productDetailInfo.price, 2)));
			}
		}   
	}
       

	public override void onClick()
	{
		base.onClick();

		Debug.Log("Shop Dia Cell Click");

		if (Config.store == Config.Store.oneStore)
		{
			CommonIndicatorManager.Show();
			// The indicator covers the asynchronous purchase and is hidden in the callback
			// whatever the outcome.
			OneStoreIapManger.Instance.BuyProduct(Data, (bool success) =>
			{
				CommonIndicatorManager.Hide();
				if (success) Refresh();
			});
		}
		else
		{
			BillingManager.Purchase(Data.inappID, (result) =>
			                        {
				if (result.isSuccess)
				{
					// On Android the reward is granted only after the server accepts the receipt
					// token, and the indicator stays until that reply arrives.
					if (Application.platform == RuntimePlatform.Android)
					{
						CommonIndicatorManager.Show();
						
						SMWWW.instance.SendReceipt(Data.inappID, result.Google_PurchaseInfo.Token,
										   (success, data) => 
						{
							CommonIndicatorManager.Hide();
							
							if (success)
							{
								SMUser.Instance.PurchaseShopCash(Data);
								Refresh();
								
								IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.purchase(result.Google_PurchaseInfo.OrderId,           
								                                                        Data.inappID,
								                                                        Data.inappID,
								                                                        Data.Price,
								                                                        1,
								                                                        IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.Currency.KR_KRW,
								                                                        "");
							}
						});
					}
					else if (Application.platform == RuntimePlatform.IPhonePlayer)
					{
						// On iOS the reward is granted as soon as the store reports success, with
						// no receipt round trip.
						SMUser.Instance.PurchaseShopCash(Data);
						Refresh();
						
						string currency = AdBrixPluginIOS.AdBrixCurrencyName((int)AdBrixPluginIOS.Currency.KR_KRW);
						
						AdBrixPluginIOS.AdBrixPurchase(result.IOS_PurchaseInfo.Receipt,
						                               Data.inappID,
						                               Data.inappID,
						                               Data.Price,
						                               1,
						                               currency,
						                               "");
					}
				}
				else
				{
					// A failed purchase is only logged; a successful result on a platform other
					// than these two grants nothing here.
					Debug.Log("Purchase Fail");
				}
			});
		}
	}
}
