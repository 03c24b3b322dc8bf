/*
 * The player. The first use of Instance loads every table and every manager's saved data, then
 * the equipped character. It keeps the boxes, tower enter and clear records, the unique key that
 * numbers weapons and materials, the access and last-connect times and the paid extras (no ads,
 * unlimited attack speed), all in PlayerPrefs. It pays rewards and shop purchases, opens the shop,
 * offline-reward and attendance popups and hands the high score to the game service.
 */
using System;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

public class SMUser
{
	public const float UNLIMITED_ATTACK_SPEED = 100f;
	const int START_REWARD_POOL_ID = 4;

	const string SAVE_CHARACTER_KEY = "SaveCharacterKey";
	const string SAVE_BOX_KEY = "SaveBoxKey";
	const string SAVE_TOWER_CLEAR_KEY = "SaveTowerClearKey";
	const string SAVE_TOWER_ENTER_KEY = "SaveTowerEnterKey";
	const string SAVE_UNIQUE_KEY = "SaveUniqueKey";
	const string SAVE_ACCESS_TIME_KEY = "SaveAccessTimeKey";
	const string SAVE_LAST_CONNECT_TIME_KEY = "SaveLastConnectTimeKey";
	const string SAVE_NOADS_KEY = "SaveNoadsKey";
	const string SAVE_UNLIMITED_ATTACK_SPEED_KEY = "SaveUnlimitedAttackSpeedKey";
	const string SAVE_TOWER_AUTO_BATTLE_KEY = "SaveTowerAutoBattleKey";
	const string SAVE_ENDING_KEY = "SaveEndingKey";
	const string SAVE_AD_GOLD_KEY = "SaveAdGoldKey";

	static SMUser s_instance;

	public static SMUser Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = new SMUser();
				s_instance.load();
			}
			return s_instance;
		}
	}

	// On unless the tutorial's kill step turns it off.
	public static bool AutoAttack = true;
	public static bool IsSleepMode = false;

	List<Box> m_boxes = new List<Box>();
	Dictionary<int, int> m_towerClears = new Dictionary<int, int>();
	Dictionary<int, int> m_towerEnters = new Dictionary<int, int>();

	public Character EquipCharacter { get; protected set; }
	public ShopPopup ShopPopup { get; protected set; }
	public int UniqueKey { get; set; }
	public DateTime AccessDateTime { get; protected set; }
	public bool Noads { get; protected set; }
	public bool UnlimitedAttackSpeed { get; protected set; }
	public bool isEndingPlay { get; protected set; }
	public int AdGoldCount { get; protected set; }

	public bool TowerAutoBattle
	{
		get { return PlayerPrefs.GetInt(SAVE_TOWER_AUTO_BATTLE_KEY, 0) == 1; }
		set { PlayerPrefs.SetInt(SAVE_TOWER_AUTO_BATTLE_KEY, value ? 1 : 0); }
	}

	/// <summary>The next free key; each read hands out one and saves the count.</summary>
	public int UseUniqueKey
	{
		get
		{
			int key = UniqueKey++;
			PlayerPrefs.SetInt(SAVE_UNIQUE_KEY, UniqueKey);
			return key;
		}
	}

	void load()
	{
		new AchievementTable().loadDatas(); new AwakenTable().loadDatas(); new BoxRewardTable().loadDatas();
		new BoxTable().loadDatas(); new CharacterTable().loadDatas(); new CouponTable().loadDatas();
		new EnchantTable().loadDatas(); new ItemTable().loadDatas(); new MaterialTable().loadDatas();
		new OfflineRewardInfoTable().loadDatas(); new OfflineRewardTable().loadDatas(); new PetTable().loadDatas();
		new PotionTable().loadDatas(); new QuestTable().loadDatas(); new RecipeTable().loadDatas();
		new RewardPoolTable().loadDatas(); new ShopTable().loadDatas(); new SkillTable().loadDatas();
		new TowerTable().loadDatas(); new TutorialTable().loadDatas(); new UnitTable().loadDatas();
		new WeaponEnchantTable().loadDatas(); new WeaponTable().loadDatas();

		UniqueKey = PlayerPrefs.GetInt(SAVE_UNIQUE_KEY, 1);
		Noads = PlayerPrefs.GetInt(SAVE_NOADS_KEY, 0) == 1;
		UnlimitedAttackSpeed = PlayerPrefs.GetInt(SAVE_UNLIMITED_ATTACK_SPEED_KEY, 0) == 1;
		isEndingPlay = PlayerPrefs.GetInt(SAVE_ENDING_KEY, 0) == 1;
		AccessDateTime = loadTime(SAVE_ACCESS_TIME_KEY);

		InventoryManager.Instance.LoadWeapon();
		InventoryManager.Instance.LoadMaterial();
		ItemManager.Instance.LoadDatas();
		PotionManager.Instance.Init();
		PotionManager.Instance.LoadPotion();
		QuestManager.Instance.LoadQuests();
		AttendanceManager.Instance.LoadData();
		RecordManager.Instance.LoadTowerLevelRecord();
		QuickSlotManager.Instance.Init();
		QuickSlotManager.Instance.LoadQuickSlot();
		CollectManager.Instance.Init();

		loadRecords(SAVE_TOWER_CLEAR_KEY, m_towerClears);
		loadRecords(SAVE_TOWER_ENTER_KEY, m_towerEnters);
		foreach (object box in loadList(SAVE_BOX_KEY))
			m_boxes.Add(new Box((Dictionary<string, object>)box));

		string text = PlayerPrefs.GetString(SAVE_CHARACTER_KEY, string.Empty);
		if (0 < text.Length)
		{
			EquipCharacter = new Character(Json.Deserialize(Util.Decrypt(text)) as Dictionary<string, object>);
		}
		else
		{
			// A new player starts with the first character holding the first weapon, and the start
			// pool's potions for the tutorial's potion step.
			EquipCharacter = new Character(CharacterTable.Datas[0]);
			Weapon weapon = InventoryManager.Instance.AddWeapon(WeaponTable.Datas[0]);
			EquipCharacter.EquipWeapon(weapon, true);
			GainReward(RewardPoolTable.GetData(START_REWARD_POOL_ID));
		}
	}

	public void SaveCharacterData()
	{
		PlayerPrefs.SetString(SAVE_CHARACTER_KEY, Util.Encrypt(Json.Serialize(EquipCharacter.getSaveData())));
	}

	#region menu
	/// <summary>Closes the open popups, then runs the move.</summary>
	public void MoveMenu(Action move)
	{
		PopupUI.HideAll();
		if (move != null)
			move();
	}

	public PopupUI ShowShopPopup(ShopPopupData data)
	{
		ShopPopup = PopupUI.ShowPopup(PopupType.ShopPopup, data) as ShopPopup;
		return ShopPopup;
	}

	public void DestoryShopPopup()
	{
		ShopPopup = null;
	}
	#endregion

	#region reward
	public void GainReward(RewardResult reward)
	{
		int value = (int)reward.Value;
		switch (reward.rewardType)
		{
			case RewardType.Gold: Wealth.Instance.AddGold(value); break;
			case RewardType.Diamond: Wealth.Instance.AddCash(value); break;
			case RewardType.TowerTicket: Wealth.Instance.AddTowerTicket(value); break;
			case RewardType.Material: InventoryManager.Instance.AddMaterial(reward.ID, value); break;
			case RewardType.Item: ItemManager.Instance.AddItem(reward.ID, value); break;
			case RewardType.Potion: PotionManager.Instance.AddPotion(reward.ID, value); break;
			case RewardType.Box:
				for (int i = 0; i < value; i++)
					AddBox(new Box(BoxTable.GetData(reward.ID), reward.SubID, reward.boxRewardType), i == value - 1);
				break;
			case RewardType.Noads: Noads = true; CheckRestore(); break;
			case RewardType.UnlimitedAttackSpeed: UnlimitedAttackSpeed = true; CheckRestore(); break;
		}
	}

	/// <summary>All pays every entry; Random pays the one entry that a single roll lands on.</summary>
	public void GainReward(RewardPoolData data)
	{
		gainRewards(data.RewardTypes, data.RewardIds, data.RewardValues, data.RewardRates, data.RewardOperationType == RewardOperationType.Random);
	}

	List<PurchaseResult> gainRewards(RewardType[] types, int[] ids, int[] values, float[] rates, bool isRandom)
	{
		List<PurchaseResult> granted = new List<PurchaseResult>();
		float rand = UnityEngine.Random.value;
		for (int i = 0; i < types.Length; i++)
		{
			if (isRandom)
			{
				rand -= rates[i];
				if (rand >= 0f)
					continue;
			}
			GainReward(new RewardResult(types[i], ids[i], 0, values[i]));
			granted.Add(new PurchaseResult(types[i], ids[i], values[i]));
			if (isRandom)
				break;
		}
		return granted;
	}

	/// <summary>Pays the price of count offers; false, with nothing spent, when it is short.</summary>
	public bool PurchaseShop(ShopData data, int count)
	{
		long price = (long)data.Price * count;
		bool paid = data.priceType == PriceType.Gold ? Wealth.Instance.UseGold(price)
			: data.priceType == PriceType.Diamond ? Wealth.Instance.UseCash(price) : false;
		if (!paid)
			return false;
		List<PurchaseResult> granted = new List<PurchaseResult>();
		for (int i = 0; i < count; i++)
			granted.AddRange(grantOffer(data));
		PopupUI.ShowPopup(PopupType.PurchaseResultPopup, new PurchaseResultPopupData(granted));
		return true;
	}

	/// <summary>Grants one offer and shows what it gave: a diamond price is paid here (nothing, when
	/// it is short), any other is already paid.</summary>
	public void PurchaseShopCash(ShopData data)
	{
		if (data.priceType == PriceType.Diamond && !Wealth.Instance.UseCash(data.Price))
			return;
		PopupUI.ShowPopup(PopupType.PurchaseResultPopup, new PurchaseResultPopupData(grantOffer(data)));
	}

	/// <summary>Every reward of the offer, or one rolled for a random offer.</summary>
	List<PurchaseResult> grantOffer(ShopData data)
	{
		if (data.rewardTypes == null)
			return new List<PurchaseResult>();
		return gainRewards(data.rewardTypes, data.RewardIds, data.RewardValues, data.RewardRates, data.rewardProvideType == ShopData.RewardProvideType.Random);
	}

	/// <summary>Keeps the bought extras.</summary>
	public void CheckRestore()
	{
		PlayerPrefs.SetInt(SAVE_NOADS_KEY, Noads ? 1 : 0);
		PlayerPrefs.SetInt(SAVE_UNLIMITED_ATTACK_SPEED_KEY, UnlimitedAttackSpeed ? 1 : 0);
	}

	/// <summary>Counts a watched gold video, counted per day.</summary>
	public void ShowAdGold()
	{
		DateTime now = SMWWW.instance.GetServerTime();
		if (AdvertisementManager.LastShopGoldTime.Date != now.Date)
			AdGoldCount = 0;
		AdGoldCount++;
		AdvertisementManager.LastShopGoldTime = now;
	}
	#endregion

	#region box
	public void AddBox(Box box, bool isSave)
	{
		if (!box || !box.Data)
			return;
		m_boxes.Add(box);
		if (isSave)
			SaveBoxData();
		if (UI_Singleton<ThumbnailBoxUI>.Instance)
			UI_Singleton<ThumbnailBoxUI>.Instance.Refresh();
	}

	public Box GetBox(int boxId)
	{
		return m_boxes.Find(b => b.Data.id == boxId);
	}

	public int GetBoxCount(int boxId)
	{
		return m_boxes.FindAll(b => b.Data.id == boxId).Count;
	}

	public void RemoveBox(Box box)
	{
		m_boxes.Remove(box);
	}

	public void SaveBoxData()
	{
		List<object> list = new List<object>();
		foreach (Box box in m_boxes)
			list.Add(box.GetSaveData());
		PlayerPrefs.SetString(SAVE_BOX_KEY, Util.Encrypt(Json.Serialize(list)));
	}
	#endregion

	#region tower
	public int GetTowerClear(int id)
	{
		int v;
		return m_towerClears.TryGetValue(id, out v) ? v : 0;
	}

	public int GetTowerEnter(int id)
	{
		int v;
		return m_towerEnters.TryGetValue(id, out v) ? v : 0;
	}

	public void EnterTower(int id, int step)
	{
		m_towerEnters[id] = step;
		saveRecords(SAVE_TOWER_ENTER_KEY, m_towerEnters);
	}

	public void ClearTower(int id)
	{
		m_towerClears[id] = GetTowerClear(id) + 1;
		saveRecords(SAVE_TOWER_CLEAR_KEY, m_towerClears);
	}

	public void CompleteEnding()
	{
		isEndingPlay = true;
		PlayerPrefs.SetInt(SAVE_ENDING_KEY, 1);
	}
	#endregion

	#region time
	public void SaveAccessTime()
	{
		AccessDateTime = SMWWW.instance.GetServerTime();
		PlayerPrefs.SetString(SAVE_ACCESS_TIME_KEY, AccessDateTime.Ticks.ToString());
	}

	public void SaveLastConnectTime()
	{
		PlayerPrefs.SetString(SAVE_LAST_CONNECT_TIME_KEY, SMWWW.instance.GetServerTime().Ticks.ToString());
	}

	/// <summary>Ends the analytics session when the player quits.</summary>
	public void OfflineRewardPush()
	{
		IgaworksUnityAOS.IgaworksUnityPluginAOS.Common.endSession();
	}

	/// <summary>
	/// After at least one interval away, lists and pays the gold for the hours away (capped) and
	/// the rolled rewards of the player's best weapon's row; done runs when the popup closes, or at
	/// once when there is nothing to show.
	/// </summary>
	public void ShowOfflineReward(Action done)
	{
		DateTime last = loadTime(SAVE_LAST_CONNECT_TIME_KEY);
		SaveLastConnectTime();
		OfflineRewardData data = OfflineRewardTable.GetData(InventoryManager.Instance.HighWeaponID);
		int hour = last == DateTime.MinValue ? 0
			: Math.Min(OfflineRewardInfoTable.MaxHour, (int)(SMWWW.instance.GetServerTime() - last).TotalHours);
		if (!data || hour < Math.Max(1, OfflineRewardInfoTable.IntervalHour))
		{
			if (done != null) done();
			return;
		}
		int gold = data.GetGold(hour);
		Dictionary<int, int> rewards = data.GetReward();
		Wealth.Instance.AddGold(gold);
		foreach (KeyValuePair<int, int> pair in rewards)
			GainReward(new RewardResult(OfflineRewardInfoTable.RewardTypes[pair.Key], OfflineRewardInfoTable.RewardIds[pair.Key], 0, pair.Value));
		PopupUI popup = PopupUI.ShowPopup(PopupType.OfflineRewardPopup, new OfflineRewardPopupData(hour, gold, rewards));
		if (popup)
			popup.onDestoryCallback = done;
		else if (done != null)
			done();
	}

	/// <summary>Claims today's attendance reward, once a day, and shows the calendar.</summary>
	public void ShowAttendancePopup()
	{
		if (!AttendanceManager.Instance.ValidReward)
			return;
		AttendanceManager.Instance.GetReward();
		PopupUI.ShowPopup(PopupType.AttendancePopup);
	}
	#endregion

	#region ranking
	public void SubmitHighScore(long score, Action<bool> callback)
	{
		UM_GameServiceManager.Instance.SubmitScore(LEADERBOARD_ID, score, callback);
	}

	public void ShowLeaderboard()
	{
		UM_GameServiceManager.Instance.ShowLeaderBoardUI(LEADERBOARD_ID);
	}

	const string LEADERBOARD_ID = "dps";
	#endregion

	#region save helpers
	static DateTime loadTime(string key)
	{
		long ticks;
		return long.TryParse(PlayerPrefs.GetString(key, string.Empty), out ticks) ? new DateTime(ticks) : DateTime.MinValue;
	}

	static List<object> loadList(string key)
	{
		string text = PlayerPrefs.GetString(key, string.Empty);
		return 0 < text.Length ? Json.Deserialize(Util.Decrypt(text)) as List<object> : new List<object>();
	}

	static void loadRecords(string key, Dictionary<int, int> records)
	{
		foreach (object o in loadList(key))
		{
			List<object> pair = (List<object>)o;
			records[(int)(long)pair[0]] = (int)(long)pair[1];
		}
	}

	static void saveRecords(string key, Dictionary<int, int> records)
	{
		List<object> list = new List<object>();
		foreach (KeyValuePair<int, int> pair in records)
			list.Add(new List<object> { pair.Key, pair.Value });
		PlayerPrefs.SetString(key, Util.Encrypt(Json.Serialize(list)));
	}
	#endregion
}
