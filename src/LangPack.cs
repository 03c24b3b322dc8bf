/*
 * Loads a tab-separated translation table into a key-to-text dictionary for the player's saved
 * language and serves lookups, fonts and language switches to the UI. The table's first row is a
 * header: its "Key" column names the lookup key and its other columns name LangType values. Each
 * later row is parsed, and only the column for the saved language is kept. Loading starts lazily
 * from Get or dictionary, or directly through LoadTable or LoadLocalTable; both paths clear the
 * dictionary, read every line through the shared _reader, then drop the header. Changing language
 * saves the choice, reloads the table and broadcasts OnChangeLang so UI components re-read their
 * text.
 */
using System.Text;
using UnityEngine;
using System.IO;
using System.Collections.Generic;

public static class LangPack {
	/// <summary>
	/// Shared by LoadLocalData and LoadFile for one read only; it is disposed and reset to null
	/// when the line loop ends.
	/// </summary>
	private static TextReader _reader = null;
	/// <summary>
	/// Column names from the table's first row. Parse indexes rows by them, so it must be set
	/// before any data row, and each load clears it afterwards.
	/// </summary>
	private static string[] _Header = null;
	/// <summary>
	/// Keyed by LangType name so that GetFont can find a font using mLanguage. Every language
	/// points at the same font resource.
	/// </summary>
	private static System.Collections.Generic.Dictionary<string, string> _fontNames = new Dictionary<string, string>()
	{
		{ "KOR", "NotoSansKR-Regular" },
		{ "ENG", "NotoSansKR-Regular" },
		{ "JPN", "NotoSansKR-Regular" },
		{ "CHI_S", "NotoSansKR-Regular" },
		{ "CHI_T", "NotoSansKR-Regular" },
		{ "SPA", "NotoSansKR-Regular" },
		{ "FRE", "NotoSansKR-Regular" },
		{ "GER", "NotoSansKR-Regular" },
	};

	public enum LangType
	{
		KOR = 0,
		ENG,
		JPN,
		CHI_S,
		CHI_T,
		SPA,
		FRE,
		GER,
		OutOfIndex
	};

	/// <summary>
	/// Read from preferences on every access, so Parse, the UI components and ChangeLangType all
	/// see a new language as soon as it is saved.
	/// </summary>
	public static LangType langType { get { return (LangType)PlayerPrefsManager.GetLang(); } }

	public enum LangCode
	{
		ko = 0,
		en,
		jp,
		ch_s,
		ch_t,
		sp,
		re,
		ge,
		OutOfIndex
	};

	/// <summary>
	/// Uses the same saved integer as langType, so each code lines up with the LangType at its
	/// position; for example, 1 is both ENG and en.
	/// </summary>
	public static LangCode langCode { get { return (LangCode)PlayerPrefsManager.GetLang(); } }

	/// <summary>
	/// Each pattern is formatted with a LangType name, for example "Lobby_Text_ENG"; ChangeLangType
	/// unloads the versions for the other languages.
	/// </summary>
	public static string[] atlasName = new string[]
	{
		"Lobby_Text_{0}",
		"Ingame_Text_{0}",
	};

	private static System.Collections.Generic.Dictionary<string, Font> mFonts = new System.Collections.Generic.Dictionary<string, Font>();
	public static System.Collections.Generic.Dictionary<string, Font> fonts { get { return mFonts; } }

	/// <summary>
	/// Reads the table only from a Resources TextAsset. Each tab-split line goes to ParseData with
	/// its zero-based row number, so row 0 becomes the header.
	/// </summary>
	public static void LoadLocalData(string name)
	{
		StringBuilder fullPath = new StringBuilder();
		fullPath.Append(Application.temporaryCachePath);
		fullPath.Append("/Assets/");
		fullPath.Append(name);

		string path = fullPath.ToString();

		var bytes = Resources.Load(name, typeof(TextAsset)) as TextAsset;
		if (bytes != null)
			_reader = new StringReader(bytes.text);

		if (_reader == null)
			Debug.LogError("File not found or not readable");

		int LineCount = 0;
		string lineText = _reader.ReadLine();

		while (lineText != null)
		{
			string[] inputData = lineText.Split(new char[]{'\t'});

			if ( inputData.Length == 0 )
				continue;

			// SValue & IValue value check
			ParseData( inputData, LineCount );

			lineText = _reader.ReadLine();
			LineCount++;
		}
		_reader.Dispose();
		_reader = null;
	}

	/// <summary>
	/// Works like LoadLocalData, but prefers a copy on disk at
	/// temporaryCachePath/Assets/&lt;name&gt; and falls back to the Resources TextAsset when that
	/// file is absent.
	/// </summary>
	public static void LoadFile(string name)
	{
		StringBuilder fullPath = new StringBuilder();
		fullPath.Append(Application.temporaryCachePath);
		fullPath.Append("/Assets/");
		fullPath.Append(name);

		string path = fullPath.ToString();

		if (File.Exists(path) == false)
        {
			var bytes = Resources.Load(name, typeof(TextAsset)) as TextAsset;
			if (bytes != null)
				_reader = new StringReader(bytes.text);

			if (_reader == null)
				Debug.LogError("File not found or not readable");
		}
		else
		{
			FileInfo fileInfo = new FileInfo(path);
			if (fileInfo != null && fileInfo.Exists)
				_reader = fileInfo.OpenText();
		}

		int LineCount = 0;
		string lineText = _reader.ReadLine();
		
		while (lineText != null)
		{
			string[] inputData = lineText.Split(new char[]{'\t'});

			if ( inputData.Length == 0 )
				continue;

			// SValue & IValue value check
			ParseData( inputData, LineCount );

			lineText = _reader.ReadLine();
			LineCount++;
		}
		_reader.Dispose();
		_reader = null;
	}

	/// <summary>
	/// The preference is written before LoadTable so that the reload and Parse pick up the new
	/// language; the broadcast comes after the reload so receivers read the new text.
	/// </summary>
	public static void ChangeLangType(LangType langType)
	{
		PlayerPrefsManager.SetLangType((int)langType);
		LoadTable(true);
        UIRoot.Broadcast("OnChangeLang");
    }

    /// <summary>
    /// Lets the preferences manager pick the next language and reloads from the cached or bundled
    /// table. It then unloads the text atlases of every other language: with ENG active, each of
    /// the two atlas patterns unloads seven textures.
    /// </summary>
    public static void ChangeLangType()
    {
        PlayerPrefsManager.ToggleLang();
        LoadTable(false);
        UIRoot.Broadcast("OnChangeLang");

        for(int i = 0; i < atlasName.Length; ++i)
        {
            for (LangType type = LangType.KOR; type < LangType.OutOfIndex; ++type)
            {
                if (langType != type)
                {
                    ResourcesManager.UnloadAtlasTexture(string.Format(atlasName[i], type.ToString()));
                }
            }
        }
    }

	/// <summary>
	/// Returns false only for a data row whose first column is empty; the header row always returns
	/// true.
	/// </summary>
	public static bool ParseData ( string[] inputData, int lineCount )
	{
		if ( lineCount == 0 )
		{
			// Header
			_Header = inputData;
			return true;
		}
		
		// Data
		if ( !VarifyKey(inputData[0]) )
			return false;
		
		Parse ( inputData );

		return true;
	}

	private static string mLanguage = string.Empty;

	public static bool isLoadTable = false;

	/// <summary>
	/// Records the saved language's name for GetFont, then picks the source: Resources only when
	/// isLocal is true, otherwise the cached file first.
	/// </summary>
	public static void LoadTable(bool isLocal = false)
	{
		mLanguage = ((LangType)PlayerPrefsManager.GetLang()).ToString();

		if (isLocal)
			LoadLocalTable("Langs");
		else
			LoadTable("Langs");
	}

	/// <summary>
	/// A font that fails to load is left out, so GetFont returns null for that language.
	/// </summary>
	public static void LoadFont()
	{
		mFonts.Clear();
		foreach (var font in _fontNames)
		{
			Font _font = (Font)Resources.Load(font.Value, typeof(Font));

			if(_font != null)
				mFonts.Add(font.Key, _font);
		}
	}

	/// <summary>
	/// Fonts are loaded only on the first table load.
	/// </summary>
	public static void LoadLocalTable(string fileName)
	{
		if (!isLoadTable)
			LoadFont();
		
		mDictionary.Clear();
		LoadLocalData(fileName);

		_Header = null;
		isLoadTable = true;

		// 초기에 한번만 OS언어에 맞게 세팅하기 위함	
		if (PlayerPrefs.HasKey("LangType"))
		{
			mLanguage = ((LangType)PlayerPrefsManager.GetLang()).ToString();
		}
		else
		{
			// With no saved language, this maps the device language. Unlisted languages stay ENG,
			// and so do Chinese and ChineseSimplified, since their case sets nothing.
			// ChangeLangType then saves the result and reloads the table.
			LangType lang = LangType.ENG;
			switch (Application.systemLanguage)
			{
			case SystemLanguage.Korean:
			{
				lang = LangType.KOR;
				}
				break;

			case SystemLanguage.English:
				{
					lang = LangType.ENG;
				}
				break;
			case SystemLanguage.Japanese:
				{
					lang = LangType.JPN;
				}
				break;
			case SystemLanguage.Chinese:
			case SystemLanguage.ChineseSimplified:
				{
				}
				break;
			case SystemLanguage.ChineseTraditional:
				{
					lang = LangType.CHI_T;
				}
				break;
			default:
				{
					lang = LangType.ENG;
					}
				break;
			}

			ChangeLangType(lang);
		}
	}

	// 본래 사용했던 translation table
	public static void LoadTable(string fileName)
	{
		if (!isLoadTable)
			LoadFont();

		mDictionary.Clear();
		// This overload leaves mLanguage unchanged; LoadTable(bool) sets it before calling in.
		LoadFile(fileName);

		_Header = null;
		isLoadTable = true;
	}

	/// <summary>
	/// Rows shorter than the header are dropped. Each header column other than "Key" becomes a
	/// LangType index, and each two-character backslash-n sequence becomes a real line break. Only
	/// the active language's text is stored, and the first row with a given key wins. Example:
	/// header Key, KOR, ENG and row title, A, B\nC with ENG active stores title as B, a line break,
	/// C.
	/// </summary>
	public static void Parse( string[] inputData )
	{
		if ( inputData.Length < _Header.Length )
			return;

		string key = string.Empty;
		string[] values = new string[(int)LangType.OutOfIndex];
		for ( int i = 0 ; i < _Header.Length ; i++ )
		{
			switch ( _Header[i] )
			{
			case "Key":
				key = inputData[i];
				break;
			default:
                    LangType type = Util.Parse<LangType>(_Header[i]);
				    values[(int)type] = inputData[i].Replace("\\n", "\n");
				break;
			}
		}

		if ( !mDictionary.ContainsKey ( key ) )
			mDictionary.Add( key, values[(int)langType]);
	}

	public static bool VarifyKey(string keyValue)
	{
		if ( keyValue == null )
			return false;

		if ( keyValue == string.Empty )
			return false;

		return true;
	}
	
	private static System.Collections.Generic.Dictionary<string, string> mDictionary = new Dictionary<string, string> ();
	
	/// <summary>
	/// The getter loads the table on first use. The setter installs a ready dictionary and marks it
	/// loaded, so no file is read.
	/// </summary>
	public static Dictionary<string, string> dictionary
	{
		get
		{
			if ( !isLoadTable )
				LoadTable(false);

			return mDictionary;
		}
		set
		{
			isLoadTable = value != null;
			mDictionary = value;
		}
	}

	/// <summary>
	/// Loads the table on first use and returns the key itself when no entry exists, so a missing
	/// translation shows its key.
	/// </summary>
	static public string Get (string key)
	{
		if ( !isLoadTable )
			LoadTable(false);

		string val;
		if ( mDictionary.TryGetValue ( key, out val ) )
			return Util.GetUTF16Encoding(val);
		
		return key;
	}
	
	public static bool ContainsKey(string key)
	{
		return mDictionary.ContainsKey(key);
	}
	
	/// <summary>
	/// Returns null when mLanguage is empty or has no loaded font.
	/// </summary>
	public static Font GetFont()
	{
		Font font = null;

		if (mFonts.TryGetValue(mLanguage, out font))
			return font;

		return font;
	}
}
