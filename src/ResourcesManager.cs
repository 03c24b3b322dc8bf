/*
 * Loads the game's assets from Resources by path, and the language atlases by name (kept once
 * loaded until UnloadAtlasTexture lets one go).
 */
using System.Collections.Generic;
using UnityEngine;

public static class ResourcesManager
{
	static readonly Dictionary<string, UIAtlas> s_atlases = new Dictionary<string, UIAtlas>();

	public static T LoadAsset<T>(AssetManager.AssetBundleType type, string path) where T : Object
	{
		return Resources.Load<T>(path);
	}

	public static UIAtlas LoadAtlas(string name)
	{
		UIAtlas atlas;
		if (!s_atlases.TryGetValue(name, out atlas) || !atlas)
		{
			atlas = LoadAsset<UIAtlas>(AssetManager.AssetBundleType.Atlas, "Atlas/" + name);
			s_atlases[name] = atlas;
		}
		return atlas;
	}

	public static void UnloadAtlasTexture(string name)
	{
		s_atlases.Remove(name);
	}
}
