/*
 * Where an asset comes from. Every asset ships inside the game's Resources here; the bundle type
 * names the kind of asset a caller asks ResourcesManager for.
 */
public class AssetManager
{
	public enum AssetBundleType { None, Prefab, Texture, Atlas }
}
