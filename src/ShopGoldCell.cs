/*
 * Shop cell for gold offers bought with diamonds or with a rewarded video. For ad offers,
 * _SetLayout either shows a "count/limit" counter on the button or runs a countdown until the ad
 * delay since AdvertisementManager.LastShopGoldTime has passed. The TimerUI finish callback set in
 * Show calls Refresh, which runs that check again. onClick either plays the video and grants the
 * gold on success, or asks for confirmation and buys, showing a shortage popup when diamonds are
 * short.
 */
using System;
using UnityEngine;
using SA.Common.Pattern;

/// <summary>
/// Shop cell.
/// </summary>
public class ShopGoldCell : AbstractShopCell
{
	public GameObject m_tagObject;
	public UILabel m_tagLabel;
	public UILabel m_valueLabel;

	public TimerUI m_timerUI;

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

		// The countdown shows minutes and seconds, and its finish callback lays the cell out again
		// so the button can turn on when the delay ends.
		if(m_timerUI)
		{
			m_timerUI.SetMode(TimerUI.Mode.Real);
			m_timerUI.setTextType(TimerUI.TextType.MMSS);
			m_timerUI.setFinishedCallback(() => {
				Refresh();
			});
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
			if(m_valueLabel)
			{
				m_valueLabel.text = Data.RewardText;
			}

			if(m_tagObject)
			{
				m_tagObject.SetActive(0 < Data.TagText.Length);
			}

			if(0 < Data.TagText.Length && m_tagLabel)
			{
				m_tagLabel.text = Data.TagText;
			}

			if(m_button)
			{
				// The price icon is hidden for ad offers.
				m_button.m_iconSprite.cachedGameObject.SetActive(Data.priceType != PriceType.AD);

				// 광고일 경우 사용 가능한 횟수 보여주기
				if(Data.priceType == PriceType.AD)
				{
					// Stays false on every path except the one where server time is known and both
					// the count limit and the delay pass. An unknown time or a reached limit
					// leaves the button disabled.
					bool enable = false;

					// 횟수가 최대치를 벗어나지 않았을때
					if(SMUser.Instance.AdGoldCount < Data.Limit)
					{
						// 시간이 가능한 시간일때
						DateTime now = SMWWW.instance.GetServerTime();
						// DateTime.MinValue signals that server time is unavailable; in that case
						// only the counter is shown.
						if(now != DateTime.MinValue)
						{
							// 타이머 정지
							if(m_timerUI)
							{
								m_timerUI.stopTimer();
							}

							// 마지막 광고로부터 대기 시간이 지났는지 체크한다.
							TimeSpan deltaTime = now - AdvertisementManager.LastShopGoldTime;
							if(Config.REWARD_AD_DELAY_SEC <= deltaTime.TotalSeconds)
							{
								// 횟수를 표시한다.
								m_button.SetValue(string.Format("{0}/{1}", SMUser.Instance.AdGoldCount, Data.Limit));
							}
							else
							{
								if(m_timerUI)
								{
									m_timerUI.Reset();
									// Counts down the remaining delay in one-second steps. For
									// example, if the delay were 300 s and 120 s had passed, a 180
									// s countdown would start.
									m_timerUI.startTimer((float)(Config.REWARD_AD_DELAY_SEC - deltaTime.TotalSeconds), 1f);
								}
							}

							enable = SMUser.Instance.AdGoldCount < Data.Limit && Config.REWARD_AD_DELAY_SEC <= deltaTime.TotalSeconds;
						}
						else
						{
							// 횟수를 표시한다.
							m_button.SetValue(string.Format("{0}/{1}", SMUser.Instance.AdGoldCount, Data.Limit));
						}
					}
					else
					{
						// 횟수를 표시한다.
						m_button.SetValue(string.Format("{0}/{1}", SMUser.Instance.AdGoldCount, Data.Limit));
					}

					m_button.Enabled = enable;
				}
				else
				{
					// 다이아일 경우 금액
					m_button.Enabled = true;
					// Non-ad offers are always enabled, because the funds check happens after
					// confirmation in onClick.
					m_button.SetValue(string.Format("{0}", Data.Price));
				}
			}
		}
	}

	/// <summary>
	/// On click cell.
	/// </summary>
	public override void onClick()
	{
		base.onClick();

		Debug.Log("Shop Dia Cell Click");
		if(Data.priceType == PriceType.AD)
		{
			// The gold is granted only in the success callback, and Refresh then recomputes the
			// count and the delay.
			Singleton<AdvertisementManager>.Instance.ShowRewardBasedVideo((success) => {
				// 성공일 경우
				if(success)
				{
					SMUser.Instance.ShowAdGold();
					SMUser.Instance.PurchaseShopCash(Data);
					Refresh();
				}
			});
		}
		else
		{
			// The confirm popup always labels the price as diamonds.
			CommonConfirmGoldPopupData confirmPopupData = new CommonConfirmGoldPopupData(string.Format(LangPack.Get("PurchaseConfirmSingleDesc"), Data.name), LangPack.Get("Confirm"), Data.Price, PriceType.Diamond);
			PopupUI.ShowPopup(PopupType.CommonConfirmGoldPopup, confirmPopupData,
				() => {
					// Only diamond offers are checked against Wealth.Instance.Cash; other price
					// types go straight to purchase.
					if(Data.priceType == PriceType.Diamond && Wealth.Instance.Cash < Data.Price)
					{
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
					else
					{
						// 상점 아이템 구입
						SMUser.Instance.PurchaseShopCash(Data);

						// 사운드
						SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "get_gold", false);

						CommonMessagePopupData popupData = new CommonMessagePopupData("Notice", LangPack.Get("PurchaseCompleteDesc"));
						PopupUI.ShowPopup(PopupType.CommonMessagePopup, popupData);
					}
				});
		}
	}
}
