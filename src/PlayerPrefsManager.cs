/*
 * The player's settings kept in PlayerPrefs: music on or off, and the language (a LangPack
 * LangType value). ToggleLang switches between Korean and English, the two languages of the
 * Langs table.
 */
using UnityEngine;

public static class PlayerPrefsManager
{
	const string MUSIC_KEY = "SaveMusicKey";
	const string LANG_KEY = "LangType";	// the key LangPack checks for a saved choice

	public static bool IsOnMusic()
	{
		return 1 == PlayerPrefs.GetInt(MUSIC_KEY, 1);
	}

	public static void SetMusic(bool on)
	{
		PlayerPrefs.SetInt(MUSIC_KEY, on ? 1 : 0);
		PlayerPrefs.Save();
	}

	public static int GetLang()
	{
		return PlayerPrefs.GetInt(LANG_KEY, (int)LangPack.LangType.KOR);
	}

	public static void SetLangType(int langType)
	{
		PlayerPrefs.SetInt(LANG_KEY, langType);
		PlayerPrefs.Save();
	}

	public static void ToggleLang()
	{
		SetLangType(LangPack.LangType.KOR == (LangPack.LangType)GetLang() ? (int)LangPack.LangType.ENG : (int)LangPack.LangType.KOR);
	}
}
