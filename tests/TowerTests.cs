using UnityEngine;
using Xunit;

public class TowerTests : GameTest
{
	[Fact]
	public void WinClearsTheFloorPaysAndOpensTheNext()
	{
		FinishTutorial();
		Start("Lobby");
		SMUser.Instance.EquipCharacter.EquipWeapon(InventoryManager.Instance.GetDefaultWeapon());
		Wealth.Instance.AddTowerTicket(1);
		int clears = SMUser.Instance.GetTowerClear(1);
		long tickets = Wealth.Instance.TowerTicket, gold = Wealth.Instance.Gold;

		Run("click LobbyUI.onClickChallenge", "wait 2");
		Assert.Equal("Challenge", Engine.ActiveScene);
		string shown = Run("click TowerEnterPopup.onClickStart", "wait 8", "click ChallengeLobbyUI.onClickAutoBattle", "wait 60", "show");

		Assert.Equal(tickets - 1, Wealth.Instance.TowerTicket);
		Assert.Equal(clears + 1, SMUser.Instance.GetTowerClear(1));
		Assert.Contains("TowerResultPopup(Clone)/goldValueLabel", shown);
		Assert.True(Wealth.Instance.Gold > gold);

		// The double reward pays the run's drops once more after the video.
		long won = Wealth.Instance.Gold - gold;
		Run("click TowerResultPopup.onClickDoubleReward");
		Assert.Equal(gold + 2 * won, Wealth.Instance.Gold);

		// Next offers the floor above.
		Assert.Contains("TowerEnterPopup(Clone)/floorLabel: " + string.Format(LangPack.Get("Floor"), 2), Run("click TowerResultPopup.onClickNext", "wait 1", "show"));

		Run("click TowerEnterPopup.onClickBack", "wait 2");
		Assert.Equal("Lobby", Engine.ActiveScene);
	}

	[Fact]
	public void HellBossBeatsTheHeroAndRetryNeedsATicket()
	{
		FinishTutorial();
		Start("Lobby");
		SMUser.Instance.EquipCharacter.EquipWeapon(InventoryManager.Instance.GetDefaultWeapon());
		Wealth.Instance.UseTowerTicket(Wealth.Instance.TowerTicket);
		Wealth.Instance.AddTowerTicket(1);
		int clears = SMUser.Instance.GetTowerClear(1);
		Start("Challenge");

		string shown = Run("wait 1", "click ChoiceStageLevelCell[3].onClick", "click TowerEnterPopup.onClickStart", "wait 8",
			"click ChallengeLobbyUI.onClickAutoBattle", "wait 90", "show");

		Assert.Equal(clears, SMUser.Instance.GetTowerClear(1));
		Assert.NotNull(Object.FindObjectOfType<TowerResultPopup>());
		Assert.Equal(0, Wealth.Instance.TowerTicket);

		// Continue, after the video, puts the hero back into the same fight at full health.
		Run("click TowerResultPopup.onClickContinue", "wait 0.1");
		Assert.Equal(ChallengeLayer.Status.Battle, UI_Singleton<ChallengeLayer>.Instance.status);
		Run("wait 90");
		Assert.NotNull(Object.FindObjectOfType<TowerResultPopup>());

		shown = Run("click TowerResultPopup.onClickRetry", "wait 2", "click TowerEnterPopup.onClickStart", "show");
		Assert.Contains(LangPack.Get("LackTicket"), shown);
	}

	[Fact]
	public void LastFloorPlaysTheEndingOnce()
	{
		FinishTutorial();
		Start("Lobby");
		InventoryManager.Instance.AddWeapon(WeaponTable.GetData(3));
		Wealth.Instance.AddTowerTicket(2);
		Start("Challenge");

		string shown = Run("wait 1", "click scrollViewItem(Clone)[0].onClick", "click TowerEnterPopup.onClickSelectWeapon", "click SelectWeaponPopup.onClickSelect",
			"click TowerEnterPopup.onClickStart", "wait 8", "click ChallengeLobbyUI.onClickAutoBattle", "wait 60", "show");
		Assert.Contains("EndingPopup(Clone)/typewriter/label: " + LangPack.Get("EndingDesc_1"), shown);
		Assert.True(SMUser.Instance.isEndingPlay);

		Run("click EndingPopup.onClick", "wait 3");
		Assert.Equal(1, SMUser.Instance.GetTowerClear(10));
		shown = Run("click TowerResultPopup.onClickRetry", "wait 2", "click TowerEnterPopup.onClickStart", "wait 8", "wait 60", "show");
		Assert.DoesNotContain("EndingPopup", shown);
		Assert.Equal(2, SMUser.Instance.GetTowerClear(10));
	}

	[Fact]
	public void BackKeyAsksAndQuitSavesTheConnectTime()
	{
		FinishTutorial();
		Start("Lobby");
		PlayerPrefs.DeleteKey("SaveLastConnectTimeKey");

		Run("back", "click QuitPopup.onClick");

		Assert.True(Engine.QuitRequested);
		Assert.NotEqual("", PlayerPrefs.GetString("SaveLastConnectTimeKey", ""));
	}

	[Fact]
	public void TappedAttacksHurtTheMonsterAndDefenceBlocks()
	{
		FinishTutorial();
		Start("Lobby");
		SMUser.Instance.EquipCharacter.EquipWeapon(InventoryManager.Instance.GetDefaultWeapon());
		SMUser.Instance.TowerAutoBattle = false;
		Wealth.Instance.AddTowerTicket(1);
		Start("Challenge");
		Run("wait 1", "click TowerEnterPopup.onClickStart", "wait 8");
		var hero = UI_Singleton<ChallengeLayer>.Instance.m_characterUI;
		Run("click defecneButton.onClick");
		Assert.Equal(CharacterUI.Status.Defence, hero.status);

		var unit = UI_Singleton<ChallengeLayer>.Instance.m_unitUI.unit;
		long hp = unit.CurrentHP;
		Run("wait 1", "click attackButton.onClick", "wait 1");
		Assert.True(unit.CurrentHP < hp || unit.isDeath);
	}
}
