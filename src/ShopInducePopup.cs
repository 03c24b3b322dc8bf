/*
 * Says what is lacking, with a title and a description, as a common message does; its OK action
 * leads the player to the shop.
 */
public class ShopInducePopupData : CommonMessagePopupData
{
	public ShopInducePopupData(string title, string desc) : base(title, desc)
	{
	}
}

public class ShopInducePopup : CommonMessagePopup
{
}
