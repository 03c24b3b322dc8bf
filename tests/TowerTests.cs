/*
 * Xunit tests that play the tower mode through the GameTest script runner, where Run takes
 * commands such as click, wait, tap, back and show, and returns the screen text that show prints.
 * Each test first finishes the tutorial and starts a scene, then sets state straight on the
 * SMUser, Wealth and InventoryManager singletons before scripting the clicks. Asserts compare
 * wealth, clear counts and shown text, built from LangPack strings so they follow the loaded
 * language. Make crafts and equips a weapon through the factory screens, and Watch gathers screen
 * dumps second by second so that short-lived text is caught.
 */
using System.Linq;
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
		// Baselines read before the run, so the asserts below check differences rather than
		// absolute amounts.
		long tickets = Wealth.Instance.TowerTicket, gold = Wealth.Instance.Gold;

		Run("click LobbyUI.onClickChallenge", "wait 2");
		Assert.Equal("Challenge", Engine.ActiveScene);
		string shown = Run("click TowerEnterPopup.onClickStart", "wait 8", "click ChallengeLobbyUI.onClickAutoBattle", "wait 60", "show");

		Assert.Equal(tickets - 1, Wealth.Instance.TowerTicket);
		Assert.Equal(clears + 1, SMUser.Instance.GetTowerClear(1));
		Assert.Contains("TowerResultPopup(Clone)/goldValueLabel", shown);
		Assert.True(Wealth.Instance.Gold > gold);

		// A video closed early pays nothing and leaves the double reward for another try; watched,
		// it pays the run's drops once more.
		long won = Wealth.Instance.Gold - gold;
		// The finally resets the flag even if the click throws, so later clicks and tests get
		// normal video behaviour.
		AdvertisementManager.Closed = true;
		try { Run("click TowerResultPopup.onClickDoubleReward"); }
		finally { AdvertisementManager.Closed = false; }
		// Gold still equals the amount after the win, so the closed video paid nothing.
		Assert.Equal(gold + won, Wealth.Instance.Gold);
		Assert.True(Object.FindObjectOfType<TowerResultPopup>().m_doubleRewardButton.Enabled);
		Run("click TowerResultPopup.onClickDoubleReward");
		// For example, if the win paid 50, gold is now the starting gold plus 100.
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
		// Spending every ticket and adding one leaves exactly zero after the lost run, which is
		// what makes the retry at the end hit the lack-of-ticket message.
		Wealth.Instance.UseTowerTicket(Wealth.Instance.TowerTicket);
		Wealth.Instance.AddTowerTicket(1);
		int clears = SMUser.Instance.GetTowerClear(1);
		// The hero's hits on the boss, however fast, do not cut its blows short.
		SMUser.Instance.TowerAutoBattle = true;
		Give(RewardType.UnlimitedAttackSpeed, 0, 1);
		Start("Challenge");

		string shown;
		try { shown = Run("wait 1", "click ChoiceStageLevelCell[3].onClick", "click TowerEnterPopup.onClickStart", "wait 8", "wait 90", "show"); }
		finally { typeof(SMUser).GetProperty("UnlimitedAttackSpeed").SetValue(SMUser.Instance, false); SMUser.Instance.CheckRestore(); }

		// An unchanged clear count shows the floor was lost, not won.
		Assert.Equal(clears, SMUser.Instance.GetTowerClear(1));
		Assert.NotNull(Object.FindObjectOfType<TowerResultPopup>());
		Assert.True(UI_Singleton<ChallengeLayer>.Instance.m_characterUI.character.CurrentHP <= 0);
		Assert.Equal(0, Wealth.Instance.TowerTicket);

		// Continue, after the video, puts the hero back into the same fight at full health.
		Run("click TowerResultPopup.onClickContinue", "wait 0.1");
		Assert.Equal(ChallengeLayer.Status.Battle, UI_Singleton<ChallengeLayer>.Instance.status);
		Run("wait 90");
		Assert.NotNull(Object.FindObjectOfType<TowerResultPopup>());

		shown = Run("click TowerResultPopup.onClickRetry", "wait 2", "click TowerEnterPopup.onClickStart", "show");
		Assert.Contains(LangPack.Get("LackTicket"), shown);
	}

	/// <summary>Crafts the weapon in the factory, as a player does, and equips it.</summary>
	void Make(WeaponData data)
	{
		// Gives exactly the recipe's gold, materials and items, so the craft succeeds without
		// depending on earlier wealth.
		var recipe = RecipeTable.GetData(data.RecipeID);
		Give(RewardType.Gold, 0, recipe.PriceGold);
		for (int i = 0; i < recipe.MaterialIDs.Length; i++) Give(RewardType.Material, recipe.MaterialIDs[i], recipe.MaterialValues[i]);
		for (int i = 0; i < recipe.ItemIDs.Length; i++) Give(RewardType.Item, recipe.ItemIDs[i], recipe.ItemValues[i]);
		// The cell index is the weapon's position among table entries that have a recipe, in table
		// order, combined with the factory's default column.
		int cell = WeaponTable.Datas.FindAll(d => 0 < d.RecipeID).IndexOf(data);
		Run("click LobbyUI.onClickMakeWeapon", "wait 2", "click " + WeaponCell(cell, WeaponFactoryUI.DEFAULT_COL) + ".onClick",
			"click WeaponFactoryUI.onClickMakeWeapon", "click WeaponFactoryPopup.onClickMakeWeapon", "click MakeWeaponResultPopup.onClickEquip", "click FactoryUI.onClickBack", "wait 3");
		Assert.Equal(data, SMUser.Instance.EquipCharacter.equipWeapon.WeaponData);
	}

	[Fact]
	public void EachFloorIsClearedWithAWeaponMadeForItAndTheLastPlaysTheEndingOnce()
	{
		FinishTutorial();
		Start("Lobby");
		SMUser.Instance.TowerAutoBattle = true;
		// One ticket for each floor plus one for the second run of the top floor at the end.
		Wealth.Instance.AddTowerTicket(TowerTable.Datas.Count + 1);
		for (int floor = 1; floor <= TowerTable.Datas.Count; floor++)
		{
			// Takes the first craftable weapon that is valid for this floor and fails early if
			// there is none.
			var weapon = WeaponTable.GetValidTower(floor).Find(d => 0 < d.RecipeID);
			Assert.NotNull(weapon);
			Make(weapon);
			int clears = SMUser.Instance.GetTowerClear(floor);
			// The talk before the boss plays on a floor's first entries and is typed into both bubbles.
			var tower = TowerTable.GetData(floor);
			// Read before entering, so it counts the entries made before this run.
			bool talks = SMUser.Instance.GetTowerEnter(floor) <= 1;
			Run("click LobbyUI.onClickChallenge", "wait 2", "click ChoiceStageLevelCell[0].onClick", "click TowerEnterPopup.onClickStart");
			// Sixty-eight one-second dumps, so that speech bubbles shown only for a moment are
			// caught, which a single show at the end would miss.
			string shown = Watch(68);
			// Only the part before the first '/' is matched, as the bubble's first line.
			Assert.Equal(talks, shown.Contains("characterUI/speechBubbleUI/label: " + LangPack.Get(tower.CharacterDialogues).Split('/')[0]));
			Assert.Equal(talks, shown.Contains("unitUI/speechBubbleUI/label: " + LangPack.Get(tower.BossDialogues).Split('/')[0]));
			if (floor < TowerTable.Datas.Count)
			{
				Assert.Equal(clears + 1, SMUser.Instance.GetTowerClear(floor));
				Assert.Contains("TowerEnterPopup(Clone)/floorLabel: " + string.Format(LangPack.Get("Floor"), floor + 1), Run("click TowerResultPopup.onClickNext", "wait 1", "show"));
				Run("click TowerEnterPopup.onClickBack", "wait 2");
			}
			else
			{
				// On the last floor the closing talk and the ending popup replace the next-floor
				// step.
				Assert.Contains("characterUI/speechBubbleUI/label: " + LangPack.Get(tower.EndCharacterDialogues), shown);
				Assert.Contains("unitUI/speechBubbleUI/label: " + LangPack.Get(tower.EndBossDialogues), shown);
				Assert.Contains("EndingPopup(Clone)/typewriter/label: " + LangPack.Get("EndingDesc_1"), shown);
				Assert.True(SMUser.Instance.isEndingPlay);
				Run("click EndingPopup.onClick", "wait 3");
				Assert.Equal(clears + 1, SMUser.Instance.GetTowerClear(floor));
			}
		}

		// Past the top floor, next stays on it; a second win plays no ending.
		Assert.Contains("TowerEnterPopup(Clone)/floorLabel: " + string.Format(LangPack.Get("Floor"), TowerTable.Datas.Count), Run("click TowerResultPopup.onClickNext", "wait 1", "show"));
		string again = Run("click TowerEnterPopup.onClickStart", "wait 8", "wait 60", "show");
		Assert.DoesNotContain("EndingPopup", again);
		// Two holds only if the top floor had no clears before this test: one from the loop and
		// one from the run above.
		Assert.Equal(2, SMUser.Instance.GetTowerClear(TowerTable.Datas.Count));
	}

	/// <summary>Waits the seconds out, showing the screen after each one, and returns all it showed.</summary>
	string Watch(int seconds)
	{
		// Each second adds one wait and one show, so Watch(68) returns 68 dumps joined together.
		var shown = new System.Text.StringBuilder();
		for (int i = 0; i < seconds; i++) shown.Append(Run("wait 1", "show"));
		return shown.ToString();
	}

	[Fact]
	public void WeaponSkillHitsShowInTheLobbyAndTheTower()
	{
		FinishTutorial();
		Start("Lobby");
		var weapon = InventoryManager.Instance.AddWeapon(WeaponTable.GetData(4));
		SMUser.Instance.EquipCharacter.EquipWeapon(weapon);
		// Precondition: the weapon must have an attack skill, or no blue hit can appear.
		Assert.Contains(weapon.Skills, s => s.SkillData.skillMode == SkillMode.Attack);
		// A damage number in the blue font is taken as the sign of a skill hit.
		System.Func<bool> skillHit = () => Object.FindObjectsOfType<DamageUI>().Any(d => d.damageFont == DamageFont.Blue);
		// At most 100 taps 0.2 seconds apart, about 20 seconds, stopping at the first skill hit.
		for (int i = 0; i < 100 && !skillHit(); i++) Run("tap", "wait 0.2");
		Assert.True(skillHit());

		// A tower run is a few hits, so it may take several runs.
		SMUser.Instance.TowerAutoBattle = true;
		Wealth.Instance.AddTowerTicket(10);
		Start("Challenge");
		for (int run = 0; run < 10 && !skillHit(); run++)
		{
			// The first run only waits after the scene starts, and later runs come back from the
			// result popup through Retry.
			Run(run == 0 ? "wait 1" : "click TowerResultPopup.onClickRetry", "wait 2", "click ChoiceStageLevelCell[0].onClick", "click TowerEnterPopup.onClickStart", "wait 8");
			// Polls for up to 300 × 0.2 = 60 seconds, stopping at a skill hit or when the result
			// popup shows that the run is over.
			for (int i = 0; i < 300 && !skillHit() && !Object.FindObjectOfType<TowerResultPopup>(); i++) Run("wait 0.2");
		}
		Assert.True(skillHit());
	}

	[Fact]
	public void BackKeyAsksAndQuitSavesTheConnectTime()
	{
		FinishTutorial();
		Start("Lobby");
		// Deleting the key first means a non-empty value afterwards can only have been written by
		// quitting.
		PlayerPrefs.DeleteKey("SaveLastConnectTimeKey");

		// The back key opens the quit popup and its click confirms quitting.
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
		// Auto battle is off, so the hero attacks only when the button is clicked.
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
		// A dead unit also passes, since one hit may finish it off.
		Assert.True(unit.CurrentHP < hp || unit.isDeath);
	}
}
