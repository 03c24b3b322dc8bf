/*
 * Shows a cash package's rewards before it is bought; buying goes through the store the build
 * targets, and a paid purchase refreshes the shop through the data's callback.
 */
using System;
using UnityEngine;

public class ShopInfoPopupData : PopupData
{
	public ShopInfoPopupData(ShopData data, Action refresh)
	{
		this.data = data;
		this.refresh = refresh;
	}

	public ShopData data { get; protected set; }
	public Action refresh { get; protected set; }
}

public class ShopInfoPopup : PopupUI
{
	public UILabel m_nameLabel;
	public UILabel m_rewardLabel;

	public override void Refresh()
	{
		ShopInfoPopupData info = popupData as ShopInfoPopupData;
		if (!info)
			return;
		if (m_nameLabel) m_nameLabel.text = info.data.name;
		if (m_rewardLabel) m_rewardLabel.text = info.data.RewardText;
	}

	public void onClickBuy()
	{
		ShopInfoPopupData info = popupData as ShopInfoPopupData;
		Action<bool> done = (success) =>
		{
			if (!success)
				return;
			HideUI();
			if (info.refresh != null) info.refresh();
		};
		if (Config.store == Config.Store.oneStore)
			OneStoreIapManger.Instance.BuyProduct(info.data, done);
		else
			BillingManager.Purchase(info.data.inappID, (result) =>
			{
				if (result.isSuccess)
					SMUser.Instance.PurchaseShopCash(info.data);
				done(result.isSuccess);
			});
	}
}
