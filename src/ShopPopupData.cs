/*
 * Opens the shop on the tab it names.
 */
public class ShopPopupData : PopupData
{
	public ShopPopupData(ShopPopup.ShopTabMenu tabMenu)
	{
		TabMenu = tabMenu;
	}

	public ShopPopup.ShopTabMenu TabMenu { get; protected set; }
}
