/*
 * Shows the roulette's values; a spin turns the wheel to the slot RouletteManager rolled, then
 * plays the gain effect and refreshes the lobby's free marker and badge.
 */
using System;
using UnityEngine;

public class RoulettePopup : PopupUI
{
	public RouletteUI m_rouletteUI;

	public override void SetPopupInfo(PopupType popupType, PopupData popupData, Action okAction = null, Action cancelAction = null, object param = null)
	{
		if (m_rouletteUI)
			m_rouletteUI.Show(RouletteManager.Values);
		base.SetPopupInfo(popupType, popupData, okAction, cancelAction, param);
	}

	public void onClickSpin()
	{
		int index = DH_Singleton<RouletteManager>.Instance.Spin();
		if (index < 0)
			return;
		m_rouletteUI.StartRoulette(index, () =>
		{
			PopupUI.ShowPopup(PopupType.GainEffectPopup, new GainEffectPopupData(new RewardResult(RewardType.Diamond, 0, 0, RouletteManager.Values[index])));
			LobbyUI lobby = UnityEngine.Object.FindObjectOfType<LobbyUI>();
			if (lobby)
				lobby.OnChangeRouette();
		});
	}
}
