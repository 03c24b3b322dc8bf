/*
 * Covers settings and behaviour across launches: coupons, language, help and yes/no popups,
 * tutorial progress, patch lists and saved data. Tests that need a real restart build a fresh
 * folder with NewPlayer. They then launch the example process once per RunExample on that folder,
 * so state carries over only through what the game saved. The remaining tests use the in-process
 * host like the other test classes.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Coupon, language, help and common popups, tutorials, patch info and saving.
public class SystemTests : GameTest
{
	/// <summary>
	/// Only the path is built here. Each RunExample call with it is a separate launch on the same
	/// player data.
	/// </summary>
	static string NewPlayer()
	{
		return Path.Combine(Path.GetTempPath(), "idlegame-player-" + Guid.NewGuid().ToString("N"));
	}

	string Coupon(string code)
	{
		// Each coupon attempt reopens the settings, types the code, submits it and returns the
		// printed result.
		return Run("click LobbyUI.onClickSetting", "click SettingPopup.onClickCoupon", "type " + code, "click CouponPopup.onClick", "wait 1", "show");
	}

	[Fact]
	public void CouponPaysOncePerTypeInsideItsDates()
	{
		FinishTutorial();
		Start("Lobby");
		long gold = Wealth.Instance.Gold;

		Assert.Contains(LangPack.Get("CouponSuccess"), Coupon("GOLDGIFT"));
		Assert.Equal(gold + 100, Wealth.Instance.Gold);
		Assert.Contains(LangPack.Get("CouponSuccessAlready"), Coupon("WELCOME2026"));
		Assert.Contains(LangPack.Get("CouponErrorDate"), Coupon("OLDCODE"));
		Assert.Contains(LangPack.Get("CouponErrorNumber"), Coupon("NOSUCHCODE"));
		// Only the first, successful code changed the gold.
		Assert.Equal(gold + 100, Wealth.Instance.Gold);
	}

	[Fact]
	public void LanguageSwitchChangesLabelsAndIsKept()
	{
		string player = NewPlayer();
		string korean = RunExample(player, "Lobby", "wait 1", "show");
		Assert.Contains("PotionButtonUI0/nameLabel: 물약 이름 1", korean);

		// This launch prints before and after the language click, so both titles appear in one
		// output. The later launch showing the same potion label proves the choice was saved.
		string english = RunExample(player, "Lobby", "wait 1", "click LobbyUI.onClickSetting", "wait 1", "show", "click SettingPopup.onClickLanguage", "show");
		Assert.Contains("SettingPopup(Clone)/titleLabel: 설정", english);
		Assert.Contains("PotionButtonUI0/nameLabel: Potion name 1", english);
		Assert.Contains("SettingPopup(Clone)/titleLabel: Settings", english);

		Assert.Contains("PotionButtonUI0/nameLabel: Potion name 1", RunExample(player, "Lobby", "wait 1", "show"));
	}

	/// <summary>The value of the last line that starts with the path.</summary>
	static string Last(string text, string path)
	{
		// For example, the line "A/countLabel: 3" with path "A/countLabel:" gives "3". Last throws
		// if no line matches.
		return text.Split('\n').Last(l => l.StartsWith(path)).Substring(path.Length).Trim();
	}

	[Fact]
	public void TutorialStepsAdvanceByTapsAndResumeAfterARestart()
	{
		string player = NewPlayer();
		string first = RunExample(player, "Lobby", "wait 1", "show", "click TutorialTouchGuidePopup.onClickFinger", "wait 3", "show");
		Assert.Contains("textLabel: 몬스터를 터치해서 공격하세요", first);
		Assert.Contains("textLabel: 물약을 사용하면 자동 공격이 켜집니다", first);
		// The kill step's box drops, and the start's potions are there for the potion step.
		Assert.NotEqual("0", Last(first, "ThumbnailBoxUI/ThumbnailBoxCell0/countLabel:"));

		string again = RunExample(player, "Lobby", "wait 1", "show", "click TutorialTouchGuidePopup.onClickFinger", "wait 1", "show", "click TutorialTouchGuidePopup.onClickEmpty");
		Assert.Contains("textLabel: 물약을 사용하면 자동 공격이 켜집니다", again);
		Assert.Contains("textLabel: 좋아요! 이제 혼자 해보세요", again);
		Assert.DoesNotContain(LangPack.Get("LackPotion"), again);
		Assert.Contains("PotionButtonUI0/timerUI/timerLabel", again);
		// The last lobby steps walk through the lobby's buttons, one tap each, then open the box.
		string third = RunExample(player, "Lobby", "wait 1", "click TutoriaButtonGuidePopup.onClickEmpty", "show",
			"click TutorialButtonObject.onClick", "click TutoriaButtonGuidePopup.onClickEmpty", "click TutorialButtonObject.onClick",
			"click TutoriaButtonGuidePopup.onClickEmpty", "click TutorialButtonObject.onClick", "click TutoriaButtonGuidePopup.onClickEmpty", "wait 1", "show",
			"click TutorialTouchGuidePopup.onClickFinger", "wait 1", "show");
		Assert.Contains("TutorialButtonObject0/textLabel: 무기를 만들려면 여기를 누르세요", third);
		Assert.Contains("textLabel: 상자를 눌러 열어보세요", third);
		// The text after the last box-step label, minus the rest of that line, must not contain
		// the guide popup again.
		Assert.DoesNotContain("TutorialTouchGuidePopup", third.Substring(third.LastIndexOf("textLabel: 상자를 눌러 열어보세요")).Split('\n', 2)[1]);

		// The lobby steps are done for good; auto attack is on after a restart, and the one-off
		// pointer to the tower follows. Gold from the kills buys a ticket.
		string fourth = RunExample(player, "Lobby", "wait 1", "show", "wait 60", "click LobbyUI.onClickShop", "click toggleButtons.onClickButton 1",
			"click ShopTowerCell.onClick", "click ShopTowerConfirmPopup.onClick", "click CommonConfirmGoldPopup.onClickOk");
		Assert.DoesNotContain("TutoriaButtonGuidePopup", fourth);
		Assert.Contains("textLabel: 탑에 도전하세요", fourth);
		Assert.Contains("damageLabel", fourth);

		// Entered from the lobby's button, the auto-button step closes as the run starts; the
		// tower steps follow at the first monster.
		string tower = RunExample(player, "Lobby", "wait 1", "click LobbyUI.onClickChallenge", "wait 3", "show", "click TowerEnterPopup.onClickStart",
			"wait 2", "show", "wait 6", "show", "click TutorialTouchGuidePopup.onClickFinger", "wait 1", "show", "click TutorialTouchGuidePopup.onClickFinger", "wait 3", "show");
		// Splitting on the auto-battle label must give exactly two parts, so that label appears
		// once. The tower steps are then looked for only after it.
		string[] parts = tower.Split("textLabel: 자동 전투를 켜보세요");
		Assert.Equal(2, parts.Length);
		Assert.Contains("textLabel: 공격 버튼을 눌러 공격하세요", parts[1]);
		Assert.Contains("textLabel: 방어 버튼으로 몬스터의 공격을 막으세요", parts[1]);
		Assert.DoesNotContain("TutorialTouchGuidePopup", parts[1].Substring(parts[1].LastIndexOf("방어 버튼으로")).Split('\n', 2)[1]);
	}

	[Fact]
	public void HelpAndCommonPopupsShowTheirTextAndAnswer()
	{
		FinishTutorial();
		Start("Challenge");
		string shown = Run("wait 1", "click TowerEnterPopup.onClickHelp", "show");
		Assert.Contains(LangPack.Get("Help_3"), shown);

		bool yes = false;
		PopupUI.ShowPopup(PopupType.CommonYesNoPopup, new CommonYesNoPopupData(LangPack.Get("TowerEndPopupDesc"), "YES", "NO"), () => yes = true);
		Assert.Contains(LangPack.Get("TowerEndPopupDesc"), Run("show"));
		Run("click CommonYesNoPopup.onClickOk");
		Assert.True(yes);
	}

	[Fact]
	public void PatchListIsSavedAndACachedTableWins()
	{
		// The patch list names one table and one asset bundle with versions. The cached Potions
		// table is the bundled one with name key 1 replaced by key 3.
		string player = NewPlayer(), list = Path.Combine(player, "versions");
		Directory.CreateDirectory(Path.Combine(player, "cache", "Assets"));
		File.WriteAllText(list, "{\"entityVersions\":[{\"name\":\"Potions\",\"url\":\"http://127.0.0.1/Potions\",\"version\":\"2\"}],"
			+ "\"assetVersions\":[{\"name\":\"lobby\",\"url\":\"http://127.0.0.1/lobby\",\"version\":\"5\"}]}");
		File.WriteAllText(Path.Combine(player, "cache", "Assets", "Potions"),
			File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "Potions.json")).Replace("Potions_Name_1", "Potions_Name_3"));
		string shown = RunExample(player, "Lobby", "patch " + list, "wait 1", "show");
		// The patch prints each entry with its version, and the potion label then comes from the
		// cached table.
		Assert.Contains("Table Potions 2\nAssetBundle lobby 5\n", shown);
		Assert.Contains("PotionButtonUI0/nameLabel: 물약 이름 3", shown);

		// An unreadable list is expected to print no entries and no error.
		File.WriteAllText(list, "not a list");
		string empty = RunExample(player, "Lobby", "patch " + list);
		Assert.DoesNotContain("Potions", empty);
		Assert.DoesNotContain("error", empty);
	}

	[Fact]
	public void PlayerDataIsTheSameAfterQuitAndStart()
	{
		string player = NewPlayer();
		string before = RunExample(player, "Lobby", "wait 1", "click TutorialTouchGuidePopup.onClickFinger", "wait 3",
			"click TutorialTouchGuidePopup.onClickFinger", "wait 1", "click TutorialTouchGuidePopup.onClickEmpty", "wait 10", "show");
		string after = RunExample(player, "Lobby", "show");

		// Keeps the distinct count, value and weapon name lines in order. NotEmpty keeps an empty
		// comparison from passing.
		Func<string, string[]> kept = text => text.Split('\n').Where(l => l.Contains("countLabel") || l.Contains("valueLabel") || l.Contains("weaponNameLabel")).Distinct().ToArray();
		Assert.NotEmpty(kept(before));
		Assert.Equal(kept(before), kept(after));
	}
}
