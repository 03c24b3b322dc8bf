/*
 * The ad-removal package's info popup: the shop info popup with its own prefab.
 */
public class NoadsInfoPopup : ShopInfoPopup
{
}
