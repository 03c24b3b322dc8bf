/*
 * Achievements in two tabs: cumulative (one-time) and repeat. The cumulative tab opens first.
 */
using System;

public class AchievementPopup : PopupUI
{
	public AchievementLayer[] m_layers;

	public override void SetPopupInfo(PopupType popupType, PopupData popupData, Action okAction = null, Action cancelAction = null, object param = null)
	{
		base.SetPopupInfo(popupType, popupData, okAction, cancelAction, param);
		ShowTab(0);
	}

	public void ShowTab(int tab)
	{
		for (int i = 0; i < m_layers.Length; i++)
		{
			if (i == tab) m_layers[i].Show(LowDepth + 1);
			else m_layers[i].Hide();
		}
	}

	public void onClickCumulative() { ShowTab(0); }
	public void onClickRepeat() { ShowTab(1); }
}
