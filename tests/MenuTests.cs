/*
 * Walks the lobby menus: the shop tabs for items, tower tickets, gold packs, cash and packages,
 * then the collection, achievements, roulette and ranking. Purchases go through a cell click
 * followed by the common confirm popup. Tests check the currency spent and the goods gained. After
 * emptying the currency, they expect the shortage message and unchanged goods. Store payment is
 * simulated by static Paid flags, which are cleared in finally blocks so a failing run does not
 * leave the store paying for later tests.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Shop, collection, achievements, roulette and ranking, opened from the lobby.
public class MenuTests : GameTest
{
	[Fact]
	public void ShopSellsItemsForDiamondsAndRefusesWhenShort()
	{
		FinishTutorial();
		Start("Lobby");
		// Exactly 5 diamonds are added, matching the 5 the first cell is expected to cost.
		Give(RewardType.Diamond, 0, 5);
		long cash = Wealth.Instance.Cash;
		int potions = PotionManager.Instance.GetPotion(1).count;

		string shown = Run("click LobbyUI.onClickShop", "show", "click ShopItemCell[0].onClick", "click CommonConfirmGoldPopup.onClickOk");
		Assert.Contains("nameLabel: " + ShopTable.GetData(1).name, shown);
		Assert.Equal(cash - 5, Wealth.Instance.Cash);
		Assert.NotNull(Object.FindObjectOfType<PurchaseResultPopup>());
		Assert.Equal(potions + 1, PotionManager.Instance.GetPotion(1).count);

		// The other potions are sold too.
		int second = PotionManager.Instance.GetPotion(2).count;
		// Enough diamonds are added for ShopTable row 7, which cell 1 is expected to sell.
		Give(RewardType.Diamond, 0, ShopTable.GetData(7).Price);
		Run("click ShopItemCell[1].onClick", "click CommonConfirmGoldPopup.onClickOk");
		Assert.Equal(second + 1, PotionManager.Instance.GetPotion(2).count);

		Wealth.Instance.UseCash(Wealth.Instance.Cash);
		shown = Run("click ShopItemCell[0].onClick", "click CommonConfirmGoldPopup.onClickOk", "show");
		Assert.Contains(LangPack.Get("LackDia"), shown);
		// The potion count stays at the one bought earlier.
		Assert.Equal(potions + 1, PotionManager.Instance.GetPotion(1).count);
	}

	[Fact]
	public void TicketsAreCountedUpAndBoughtWithGold()
	{
		FinishTutorial();
		Start("Lobby");
		Give(RewardType.Gold, 0, 200);
		long gold = Wealth.Instance.Gold, tickets = Wealth.Instance.TowerTicket;
		// One press and release of plus raises the count once before confirming. The array is
		// reused so the second attempt repeats the same clicks with no gold.
		string[] buyTwo = { "click ShopTowerCell.onClick", "click CountingButtonUI.onPressPlus", "click CountingButtonUI.onReleasePlus",
			"click ShopTowerConfirmPopup.onClick", "click CommonConfirmGoldPopup.onClickOk" };

		Run("click LobbyUI.onClickShop", "click toggleButtons.onClickButton 1");
		Run(buyTwo);
		Assert.Equal(gold - 200, Wealth.Instance.Gold);
		Assert.Equal(tickets + 10, Wealth.Instance.TowerTicket);

		Wealth.Instance.UseGold(Wealth.Instance.Gold);
		// Concat appends "show", so the returned text includes the shortage message.
		Assert.Contains(LangPack.Get("LackGold"), Run(buyTwo.Concat(new[] { "show" }).ToArray()));
		Assert.Equal(tickets + 10, Wealth.Instance.TowerTicket);
	}

	[Fact]
	public void GoldPackIsPaidInDiamondsAndTheAdOfferByAVideo()
	{
		FinishTutorial();
		Start("Lobby");
		Give(RewardType.Diamond, 0, 15);
		long cash = Wealth.Instance.Cash, gold = Wealth.Instance.Gold;

		Run("click LobbyUI.onClickShop", "click toggleButtons.onClickButton 2", "click ShopGoldCell[0].onClick", "click CommonConfirmGoldPopup.onClickOk");
		// Pack 0 is expected to cost 10 diamonds and pay 1000 gold, and the next click to fail for
		// lack of diamonds.
		Assert.Equal(cash - 10, Wealth.Instance.Cash);
		Assert.Equal(gold + 1000, Wealth.Instance.Gold);
		Assert.Contains(LangPack.Get("LackDia"), Run("click ShopGoldCell[0].onClick", "click CommonConfirmGoldPopup.onClickOk", "show"));
		Assert.Equal(gold + 1000, Wealth.Instance.Gold);

		Run("click ShopInducePopup.onClickCancel", "click ShopGoldCell[1].onClick", "wait 1");
		// Cell 1 is the ad offer. After the video it pays 300 more gold, 1300 in all, and
		// AdGoldCount becomes 1.
		Assert.Equal(gold + 1300, Wealth.Instance.Gold);
		Assert.Equal(1, SMUser.Instance.AdGoldCount);
	}

	[Fact]
	public void CashOfferGrantsOnlyWhenTheStorePays()
	{
		FinishTutorial();
		Start("Lobby");
		long cash = Wealth.Instance.Cash;
		Run("click LobbyUI.onClickShop", "click toggleButtons.onClickButton 3", "click ShopDiaCell.onClick", "wait 1");
		// With Paid false the simulated store declines, so the cash tab's purchase changes
		// nothing.
		Assert.Equal(cash, Wealth.Instance.Cash);

		// A package lists its rewards before it is bought.
		string shown = Run("click toggleButtons.onClickButton 4", "click ShopPackageCell[0].onClickInfo", "show", "click ShopInfoPopup.onClickBuy", "click toggleButtons.onClickButton 3");
		Assert.Contains("ShopInfoCell0/valueLabel: 50", shown);
		Assert.Equal(cash, Wealth.Instance.Cash);
		// The ad removal has its own popup.
		Run("click toggleButtons.onClickButton 4", "click ShopPackageCell[1].onClick");
		Assert.NotNull(Object.FindObjectOfType<NoadsInfoPopup>());
		Run("click NoadsInfoPopup.onClickBuy", "click toggleButtons.onClickButton 3");
		Assert.False(SMUser.Instance.Noads);

		// Paid makes the simulated store report success, and finally clears it even if Run throws.
		OneStore.Onestore_IapCallManager.Paid = true;
		try { Run("click ShopDiaCell.onClick", "wait 1"); }
		finally { OneStore.Onestore_IapCallManager.Paid = false; }
		Assert.Equal(cash + 100, Wealth.Instance.Cash);

		// In the other store build a paid purchase still needs the receipt server, which refuses it.
		Config.store = Config.Store.google;
		BillingManager.Paid = true;
		try { Run("click ShopDiaCell.onClick", "wait 2"); }
		finally { BillingManager.Paid = false; Config.store = Config.Store.oneStore; }
		// Cash still shows only the 100 from the earlier paid purchase.
		Assert.Equal(cash + 100, Wealth.Instance.Cash);
	}

	[Fact]
	public void CollectionKeepsTheBestEnchantAndCountsOwnedWeapons()
	{
		FinishTutorial();
		Start("Lobby");
		// The badge is cleared and weapon 3 removed from the collection, so the assertion below
		// can tie the badge to adding weapon 3 again.
		BadgeManager.Instance.UpdateCollect(false);
		CollectManager.Instance.Data.Remove(3);
		Weapon weapon = InventoryManager.Instance.AddWeapon(WeaponTable.GetData(3));
		Assert.True(BadgeManager.Instance.m_collect.activeSelf);
		Give(RewardType.Gold, 0, 1000); Give(RewardType.Material, 2, 10); Give(RewardType.Item, 1, 10);
		PopupUI.ShowPopup(PopupType.WeaponEnchantPopup, new WeaponEnchantPopupData(weapon, null));
		Run("click WeaponEnchantPopup.onClick", "wait 5", "click WeaponEnchantPopup.onClickCancel");

		string shown = Run("click LobbyUI.onClickCollect", "wait 1", "show");
		Assert.Equal(1, CollectManager.Instance.GetWeapon(3).Enchant);
		Assert.Contains(string.Format(LangPack.Get("WeaponCollectCompleteness"), CollectManager.Instance.Data.Count, WeaponTable.Datas.Count), shown);
		// Row count is a ceiling division. For example, 10 weapons with 4 columns give (10 + 3) /
		// 4 = 3 rows.
		Assert.Equal((WeaponTable.Datas.Count + CollectLayer.DEFAULT_COL - 1) / CollectLayer.DEFAULT_COL, Object.FindObjectsOfType<CollectWeaponRowCell>().Length);
		Assert.False(BadgeManager.Instance.m_collect.activeSelf);
	}

	[Fact]
	public void AchievementClaimPaysItsLevel()
	{
		FinishTutorial();
		Start("Lobby");
		// Three taps give the kill achievement progress before the claim on cumulative cell 0.
		Run("tap", "wait 2", "tap", "wait 2", "tap", "wait 2");
		var kill = AchievementManager.Instance.GetAchievementList(AchievementTab.Once).First(a => a.Data.Type == AchievementType.KillUnit);
		long cash = Wealth.Instance.Cash;
		int level = kill.level;

		Run("click LobbyUI.onClickAchievement", "wait 1", "click AchievementCumulativeCell[0].onClick");

		Assert.Equal(level + 1, kill.level);
		Assert.True(Wealth.Instance.Cash > cash);
	}

	[Fact]
	public void RouletteSpinLandsOnThePaidSlotAndPaysOnceADay()
	{
		FinishTutorial();
		// Deleting the roulette key makes a spin available again.
		PlayerPrefs.DeleteKey(Config.SAVE_ROULETTE_KEY);
		Start("Lobby");
		long cash = Wealth.Instance.Cash;

		Run("click LobbyUI.onClickRoulette", "click RoulettePopup.onClickSpin");
		// The prize's position in RouletteManager.Values gives the slot. A prize not in the table
		// gives -1 and fails the check.
		int won = (int)(Wealth.Instance.Cash - cash), slot = System.Array.IndexOf(RouletteManager.Values, won);
		Assert.True(slot >= 0);
		string shown = "";
		// Polls every half second, up to 60 times (30 seconds), until the result label appears.
		for (int i = 0; i < 60 && !shown.Contains(LangPack.Get("Diamond") + " +" + won); i++) shown = Run("wait 0.5", "show");
		Assert.Contains(LangPack.Get("Diamond") + " +" + won, shown);
		float angle = Object.FindObjectOfType<RouletteUI>().transform.localEulerAngles.z;
		// Each slot spans 45 degrees, so slot 2 must stop between 90 and 135.
		Assert.InRange(angle, slot * 45f, slot * 45f + 45f);

		// A second spin on the same day must pay nothing more.
		Run("wait 3", "click RoulettePopup.onClickSpin", "wait 10");
		Assert.Equal(cash + won, Wealth.Instance.Cash);
	}

	[Fact]
	public void RankingSubmitsDpsAndShowsTheBoard()
	{
		FinishTutorial();
		Start("Lobby");
		// Opening the ranking submits the first DPS, and the tap closes it. Weapon 3 then changes
		// the DPS, and the next opening submits again.
		long first = (long)SMUser.Instance.EquipCharacter.DPS;
		Run("click LobbyUI.onClickRanking", "tap");
		SMUser.Instance.EquipCharacter.EquipWeapon(InventoryManager.Instance.AddWeapon(WeaponTable.GetData(3)));
		long second = (long)SMUser.Instance.EquipCharacter.DPS;

		string shown = Run("click LobbyUI.onClickRanking", "show");

		// The board lists the higher value first, whichever submission it came from.
		Assert.Contains("LeaderboardUI/rank1: 1. " + System.Math.Max(first, second), shown);
		Assert.Contains("LeaderboardUI/rank2: 2. " + System.Math.Min(first, second), shown);
		Assert.DoesNotContain("LeaderboardUI", Run("tap", "show"));
	}
}
