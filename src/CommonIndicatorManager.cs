/*
 * The busy indicator shown while the game waits on a service. Show opens CommonIndicatorPopup for
 * a show type unless one is open for it; Hide closes it.
 */
using System.Collections.Generic;

public static class CommonIndicatorManager
{
	public enum ShowType { ShowType_1, ShowType_2 }

	static readonly Dictionary<ShowType, PopupUI> s_popups = new Dictionary<ShowType, PopupUI>();

	public static void Show(ShowType type = ShowType.ShowType_1)
	{
		PopupUI popup;
		if (s_popups.TryGetValue(type, out popup) && popup) return;
		s_popups[type] = PopupUI.ShowPopup(PopupType.CommonIndicatorPopup);
	}

	public static void Hide(ShowType type = ShowType.ShowType_1)
	{
		PopupUI popup;
		if (s_popups.TryGetValue(type, out popup) && popup) popup.HideUI();
		s_popups.Remove(type);
	}
}
