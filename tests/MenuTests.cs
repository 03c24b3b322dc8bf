using System.Linq;
using UnityEngine;
using Xunit;

// Shop, collection, achievements, roulette and ranking, opened from the lobby.
public class MenuTests : GameTest
{
	[Fact]
	public void ShopSellsForGoldAndRefusesWhenShort()
	{
		FinishTutorial();
		Start("Lobby");
		Give(RewardType.Gold, 0, 100);
		long gold = Wealth.Instance.Gold;
		int potions = PotionManager.Instance.GetPotion(1).count;

		string shown = Run("click LobbyUI.onClickShop", "show", "click ShopItemCell.onClick", "click CommonConfirmGoldPopup.onClickOk");
		Assert.Contains("nameLabel: " + ShopTable.GetData(1).name, shown);
		Assert.Equal(gold - 100, Wealth.Instance.Gold);
		Assert.NotNull(Object.FindObjectOfType<PurchaseResultPopup>());
		Assert.Equal(potions + 1, PotionManager.Instance.GetPotion(1).count);

		Wealth.Instance.UseGold(Wealth.Instance.Gold);
		shown = Run("click ShopItemCell.onClick", "click CommonConfirmGoldPopup.onClickOk", "show");
		Assert.Contains(LangPack.Get("LackDia"), shown);
		Assert.Equal(potions + 1, PotionManager.Instance.GetPotion(1).count);
	}

	[Fact]
	public void TicketsAreCountedUpAndBoughtWithDiamonds()
	{
		FinishTutorial();
		Start("Lobby");
		Give(RewardType.Diamond, 0, 20);
		long cash = Wealth.Instance.Cash, tickets = Wealth.Instance.TowerTicket;

		Run("click LobbyUI.onClickShop", "click toggleButtons.onClickButton 1", "click ShopTowerCell.onClick", "click CountingButtonUI.onPressPlus", "click CountingButtonUI.onReleasePlus",
			"click ShopTowerConfirmPopup.onClick", "click CommonConfirmGoldPopup.onClickOk");

		Assert.Equal(cash - 20, Wealth.Instance.Cash);
		Assert.Equal(tickets + 10, Wealth.Instance.TowerTicket);
	}

	[Fact]
	public void CashOfferGrantsOnlyWhenTheStorePays()
	{
		FinishTutorial();
		Start("Lobby");
		long cash = Wealth.Instance.Cash;
		Run("click LobbyUI.onClickShop", "click toggleButtons.onClickButton 3", "click ShopDiaCell.onClick", "wait 1");
		Assert.Equal(cash, Wealth.Instance.Cash);

		// A package lists its rewards before it is bought.
		string shown = Run("click toggleButtons.onClickButton 4", "click ShopPackageCell.onClickInfo", "show", "click ShopInfoPopup.onClickBuy", "click toggleButtons.onClickButton 3");
		Assert.Contains("ShopInfoCell0/valueLabel: 50", shown);
		Assert.Equal(cash, Wealth.Instance.Cash);

		OneStore.Onestore_IapCallManager.Paid = true;
		try { Run("click ShopDiaCell.onClick", "wait 1"); }
		finally { OneStore.Onestore_IapCallManager.Paid = false; }
		Assert.Equal(cash + 100, Wealth.Instance.Cash);

		// In the other store build a paid purchase still needs the receipt server, which refuses it.
		Config.store = Config.Store.google;
		BillingManager.Paid = true;
		try { Run("click ShopDiaCell.onClick", "wait 2"); }
		finally { BillingManager.Paid = false; Config.store = Config.Store.oneStore; }
		Assert.Equal(cash + 100, Wealth.Instance.Cash);
	}

	[Fact]
	public void CollectionKeepsTheBestEnchantAndCountsOwnedWeapons()
	{
		FinishTutorial();
		Start("Lobby");
		Weapon weapon = InventoryManager.Instance.AddWeapon(WeaponTable.GetData(3));
		Give(RewardType.Gold, 0, 1000); Give(RewardType.Material, 2, 10); Give(RewardType.Item, 1, 10);
		PopupUI.ShowPopup(PopupType.WeaponEnchantPopup, new WeaponEnchantPopupData(weapon, null));
		Run("click WeaponEnchantPopup.onClick", "wait 5", "click WeaponEnchantPopup.onClickCancel");

		string shown = Run("click LobbyUI.onClickCollect", "wait 1", "show");
		Assert.Equal(1, CollectManager.Instance.GetWeapon(3).Enchant);
		Assert.Contains(string.Format(LangPack.Get("WeaponCollectCompleteness"), CollectManager.Instance.Data.Count, WeaponTable.Datas.Count), shown);
	}

	[Fact]
	public void AchievementClaimPaysItsLevel()
	{
		FinishTutorial();
		Start("Lobby");
		Run("tap", "wait 2", "tap", "wait 2", "tap", "wait 2");
		var kill = AchievementManager.Instance.GetAchievementList(AchievementTab.Once).First(a => a.Data.Type == AchievementType.KillUnit);
		long cash = Wealth.Instance.Cash;
		int level = kill.level;

		Run("click LobbyUI.onClickAchievement", "wait 1", "click AchievementCumulativeCell[0].onClick");

		Assert.Equal(level + 1, kill.level);
		Assert.True(Wealth.Instance.Cash > cash);
	}

	[Fact]
	public void RouletteSpinLandsAndPaysOnceADay()
	{
		FinishTutorial();
		PlayerPrefs.DeleteKey(Config.SAVE_ROULETTE_KEY);
		Start("Lobby");
		long cash = Wealth.Instance.Cash;

		Run("click LobbyUI.onClickRoulette", "click RoulettePopup.onClickSpin", "wait 10");
		long won = Wealth.Instance.Cash - cash;
		Assert.Contains((int)won, RouletteManager.Values);

		Run("click RoulettePopup.onClickSpin", "wait 10");
		Assert.Equal(cash + won, Wealth.Instance.Cash);
	}

	[Fact]
	public void RankingSubmitsDpsAndShowsTheBoard()
	{
		FinishTutorial();
		Start("Lobby");
		UM_GameServiceManager.ShownLeaderboard = null;

		Run("click LobbyUI.onClickRanking");

		Assert.Equal((long)SMUser.Instance.EquipCharacter.DPS, UM_GameServiceManager.Leaderboards.Values.Max());
		Assert.NotNull(UM_GameServiceManager.ShownLeaderboard);
	}
}
