/*
 * The game's constants: PlayerPrefs keys of the saved data, fixed item ids and limits, and the
 * store the build sells through.
 */
public static class Config
{
	public enum Store
	{
		google,
		oneStore,
	}

	/// <summary>
	/// This is a static field, not a constant, so it can be reassigned at run time. It starts as
	/// oneStore.
	/// </summary>
	public static Store store = Store.oneStore;

	/// <summary>
	/// Each save lives in PlayerPrefs under one of these keys. AchievementManager reads and writes
	/// under SAVE_ACHIEVEMENT_KEY, so changing a key's text leaves the earlier save unread, and the
	/// game loads its defaults instead.
	/// </summary>
	public const string SAVE_WEAPON_KEY = "SaveWeaponKey";
	public const string SAVE_MATERIAL_KEY = "SaveMaterialKey";
	public const string SAVE_ITEM_KEY = "SaveItemKey";
	public const string SAVE_POTION_KEY = "SavePotionKey";
	public const string SAVE_QUICK_SLOT_KEY = "SaveQuickSlotKey";
	public const string SAVE_COLLECT_KEY = "SaveCollectKey";
	public const string SAVE_ATTENDANCE_KEY = "SaveAttendanceKey";
	public const string SAVE_QUEST_KEY = "SaveQuestKey";
	public const string SAVE_TOWER_LEVEL_RECORD_KEY = "SaveTowerLevelRecordKey";
	public const string SAVE_HIGH_WEAPON_ID_KEY = "SaveHighWeaponIdKey";
	public const string SAVE_OPEN_POPUP_AD_COUNT_KEY = "SaveOpenPopupAdCountKey";
	public const string SAVE_TUTORIAL_KEY = "SaveTutorialKey";
	public const string SAVE_ACHIEVEMENT_KEY = "SaveAchievementKey";
	public const string SAVE_ROULETTE_KEY = "SaveRouletteKey";

	public const int ITEM_ID_ENCHANT_STONE = 1;
	public const int ITEM_ID_AWAKEN_STONE = 2;
	public const int MAX_TOWER_LEVEL_ID = 10;
	/// <summary>
	/// The value is in seconds: 300 seconds is five minutes.
	/// </summary>
	public const int REWARD_AD_DELAY_SEC = 300;
	public const int TOWER_OPEN_POPUP_AD_COUNT = 3;
}
