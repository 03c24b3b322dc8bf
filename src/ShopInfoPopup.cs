/*
 * Shows a cash package's rewards, a row each, before it is bought; buying goes through the store
 * the build targets, and a paid purchase refreshes the shop through the data's callback.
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
	// One row per reward of the package; rows past the rewards are hidden.
	public ShopInfoCell[] m_cells;

	public override void Refresh()
	{
		ShopInfoPopupData info = popupData as ShopInfoPopupData;
		if (!info)
			return;
		if (m_nameLabel) m_nameLabel.text = info.data.name;
		if (m_rewardLabel) m_rewardLabel.text = info.data.RewardText;
		for (int i = 0; i < m_cells.Length; i++)
		{
			bool shown = info.data.rewardTypes != null && i < info.data.rewardTypes.Length;
			m_cells[i].gameObject.SetActive(shown);
			if (shown) m_cells[i].Show(info.data.rewardTypes[i], info.data.RewardIds[i], info.data.RewardValues[i]);
		}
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
