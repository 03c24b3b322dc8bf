/*
 * Drives in-app purchases through Onestore_IapCallManager, where each plugin request is paired
 * with a public result method. ServiceConnectionResult calls login and LoginResult calls
 * isBillingSupported, so setup runs as a chain after connectService. Purchases go BuyProduct →
 * ResultBuyProduct → consume; for consumable products, ResultConsume grants the goods and reports
 * to the stored callback. Products with an extra type are granted at purchase time and held in
 * Products instead of being consumed, until Tempconsume consumes them all. The instance is created
 * from a prefab on first access and kept across scene loads.
 */
using IgaworksUnityAOS;
using OneStore;
using System.Collections.Generic;
using UnityEngine;

public class OneStoreIapManger : MonoBehaviour
{
	private static OneStoreIapManger _instance = null;
	public static OneStoreIapManger Instance
	{
		get
		{
			if (_instance == null)
			{
				// Creates the singleton lazily from the prefab asset and names its object after
				// the type.
				_instance = Instantiate(ResourcesManager.LoadAsset<GameObject>(AssetManager.AssetBundleType.Prefab, "SM/OneStoreIapManger")).GetComponent<OneStoreIapManger>();

				_instance.gameObject.name = _instance.GetType().Name;
			}
			return _instance;
		}
	}

	void Awake()
	{
		// Keeps the object across scene loads so the instance and its stored callbacks survive
		// scene changes.
		Object.DontDestroyOnLoad(this.gameObject);
	}

	public void Init()
	{
		// Connects only when the plugin reports no service yet, so repeated Init calls do not
		// reconnect.
		if (Onestore_IapCallManager.isServiceCreated == false)
		{
			connectService();
		}
	}

	/// <summary>
	/// Each callback field holds one pending request; a new getPurchases or BuyProduct call
	/// overwrites the previous one.
	/// </summary>
	private System.Action<bool> getPurchasesCallback;

	private System.Action<bool> m_buyProductCallback;

	string base64EncodedPublicKey = "ONESTORE_PUBLIC_KEY_PLACEHOLDER";

	private string inapp_type = "inapp";
	private string auto_type = "auto";

	public Dictionary<string, OneStore.ProductDetail> ProductDetails = new Dictionary<string, OneStore.ProductDetail>();
	/// <summary>
	/// Purchases of extra-type products, keyed by their in-app id, held unconsumed until
	/// Tempconsume.
	/// </summary>
	public Dictionary<string, OneStore.PurchaseData> Products = new Dictionary<string, OneStore.PurchaseData>();

	private void give(PurchaseData purchaseData,ShopData shopData)
	{
		SMUser.Instance.PurchaseShopCash(shopData);
		if (Application.platform == RuntimePlatform.Android)
		{
			// Purchase reporting to the analytics plugin happens only on Android, in KRW with
			// quantity 1.
			IgaworksUnityPluginAOS.Adbrix.purchase(purchaseData.purchaseId,shopData.inappID,shopData.inappID, shopData.Price, 1,IgaworksUnityPluginAOS.Adbrix.Currency.KR_KRW,string.Empty);
		}
	}

	public void connectService()
	{
		Onestore_IapCallManager.connectService(base64EncodedPublicKey);
	}

	public void ServiceConnectionResult()
	{
		login();
	}

	public void LoginResult()
	{
		isBillingSupported();
	}
	
	/// <summary>
	/// 환불시 onPurchaseResult 가 아닌 getPurchases 다시 불러야함
	/// </summary>
	public void login()
	{
		Onestore_IapCallManager.login();
	}
	
	public void destroy()
	{
		Onestore_IapCallManager.destroy ();
	}

	/// <summary>
	/// 결재 가능한지 체크
	/// </summary>
	public void isBillingSupported()
	{
		Onestore_IapCallManager.isBillingSupported ();
	}

	/// <summary>
	/// 특정 아이템 리스트 받아오기
	/// </summary>
	public void getProductDetails()
	{
		// Clearing first means GetProductDetail returns null until details arrive again.
		ProductDetails.Clear();

		Onestore_IapCallManager.getProductDetails(ShopTable.GetDataOneStoreInapp().ToArray(),inapp_type);
		
	}

	public ProductDetail GetProductDetail(string inappID)
	{
		if(ProductDetails.ContainsKey(inappID))
		{
			return ProductDetails[inappID];
		}
		else
		{
			return null;
		}
	}

	public void AddProductDetails(ProductDetail product)
	{
		// A detail with an existing product id replaces the old one.
		if(ProductDetails.ContainsKey(product.productId))
		{
			ProductDetails[product.productId] = product;
		}
		else
		{
			ProductDetails.Add(product.productId,product);
		}
	}

	/// <summary>
	/// 미 결재 내역 체크
	/// </summary>
	public void getPurchases(System.Action<bool> callback)
	{
		this.getPurchasesCallback = callback;
		Onestore_IapCallManager.getPurchases();
		
	}
	public void ResultGetPurchases(PurchaseData purchaseData)
	{
		// A returned purchase goes to consume; the callback gets true when a purchase came back
		// and false for null.
		if (purchaseData != null)
		{
			consume(purchaseData);
		}

		if (this.getPurchasesCallback != null)
		{
			this.getPurchasesCallback.Invoke(!(null == purchaseData));
		}
	}

	/// <summary>
	/// 인앱 상품 구매
	/// </summary>
	public void BuyProduct(ShopData data, System.Action<bool> callback)
	{
		this.m_buyProductCallback = callback;
		// The callback is kept until the purchase settles: it gets false on a failed purchase,
		// true once an extra-type purchase is stored, or the ResultConsume result for consumables.
		Onestore_IapCallManager.buyProduct(data.oneInappID, inapp_type, string.Empty);
	}
	public void ResultBuyProduct(PurchaseData purchaseData)
	{
		if( purchaseData != null )
		{
			ShopData shopData = ShopTable.GetData(purchaseData.productId);
			if(shopData)
			{
				//흑전쿠폰 선물받기에 구입이 있다면 처리해주기
				if(shopData.extraType != ShopData.ExtraType.None)
				{
					give(purchaseData,shopData);
				}
			}
			consume(purchaseData);
		}
		else
		{
			if (this.m_buyProductCallback != null)
			{
				this.m_buyProductCallback.Invoke(false);
			}
			// On failure the callback is dropped, and pending purchases are queried again with no
			// callback.
			m_buyProductCallback = null;
			getPurchases(null);
		}
	}

	/// <summary>
	/// 구매 항목 소진(소비성 항목에만 해당한다.)
	/// </summary>
	public void Tempconsume()
	{
		foreach(KeyValuePair<string,PurchaseData> data in Products)
		{
			// Consumes every held purchase, serialised with JsonUtility, then empties Products and
			// asks SMUser to check restore state again.
			Onestore_IapCallManager.consume (JsonUtility.ToJson(data.Value));
		}
		Products.Clear();
		
		SMUser.Instance.CheckRestore();
	}

	public void consume(PurchaseData purchaseData)
	{
		if(purchaseData != null)
		{
			ShopData shopData = ShopTable.GetData(purchaseData.productId);
			if(shopData)
			{
				// Consumables are sent for consumption and granted later in ResultConsume;
				// extra-type products are stored by in-app id, and a newer purchase replaces an
				// older one.
				if(shopData.extraType == ShopData.ExtraType.None)
				{
					Onestore_IapCallManager.consume (JsonUtility.ToJson(purchaseData));
				}
				else
				{
					if(Products.ContainsKey(shopData.oneInappID))
					{
						Products[shopData.oneInappID] = purchaseData;
					}
					else
					{
						Products.Add(shopData.oneInappID,purchaseData);
					}
					
					SMUser.Instance.CheckRestore();
					
					if(this.m_buyProductCallback != null)
					{
						m_buyProductCallback.Invoke(true);
					}
					this.m_buyProductCallback = null;
				}
			}
			else
			{
				// A product id missing from ShopTable reports failure without consuming.
				if(this.m_buyProductCallback != null)
				{
					this.m_buyProductCallback.Invoke(false);
				}
				this.m_buyProductCallback = null;
			}
		}
	}

	public void ResultConsume(PurchaseData purchaseData)
	{
		//아이템 지급
		if( purchaseData != null )
		{
			// Goods are granted only when the consumed purchase maps to a ShopTable entry, but the
			// callback reports success for any non-null purchase.
			var product = ShopTable.GetData(purchaseData.productId);
			if(product)
			{
				give(purchaseData, product);
			}
		}
		
		//상점 -> 구입하기 callback
		if(this.m_buyProductCallback != null)
		{
			m_buyProductCallback.Invoke(!(null == purchaseData));
		}
		m_buyProductCallback = null;
	}
}
