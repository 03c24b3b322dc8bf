/*
 * Covers what happens on the lobby screen itself: tapping monsters, the quest bar, potion timers,
 * box opening, monster box drops and the ad bird. Rewards are measured against baselines read just
 * before the action. Where a result is random, the tests assert only a lower bound or repeat the
 * action many times until every outcome has shown up. Time passes only through the host's wait
 * command.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LobbyTests : GameTest
{
	[Fact]
	public void TapsKillTheMonsterAndItsDropsPay()
	{
		FinishTutorial();
		Start("Lobby");
		long gold = Wealth.Instance.Gold;
		// The first once-tab achievement of type KillUnit serves as a kill counter.
		var killAchievement = AchievementManager.Instance.GetAchievementList(AchievementTab.Once).First(a => a.Data.Type == AchievementType.KillUnit);
		int kills = killAchievement.value;

		Run("wait 1", "tap", "wait 2", "tap", "wait 2", "tap", "wait 2", "tap", "wait 2");

		// Gold is checked only as a lower bound of 5, since the number of kills from four taps is
		// not fixed.
		Assert.True(Wealth.Instance.Gold >= gold + 5);
		Assert.True(killAchievement.value > kills);
		// The day's first lobby counts an access.
		Assert.Equal(System.DateTime.Now.Date, SMUser.Instance.AccessDateTime.Date);
	}

	[Fact]
	public void QuestClaimPaysItsPoolAndTheNextQuestFollows()
	{
		FinishTutorial();
		// Resetting the quests before Start puts the first quest, three touch attacks at 0 of 3,
		// on the bar.
		QuestManager.Instance.Reset();
		Start("Lobby");
		Assert.Contains("QuestUI/descLabel: " + string.Format(LangPack.Get("Quest_TouchAttack"), 0, 3), Run("show"));

		Run("tap", "wait 2", "tap", "wait 2", "tap", "wait 2");
		// Gold is read after the three taps, so only the claim's 100 is measured.
		long gold = Wealth.Instance.Gold;
		string shown = Run("click QuestUI.onClickOnReward", "show");

		Assert.Equal(gold + 100, Wealth.Instance.Gold);
		Assert.Equal(2, QuestManager.Instance.CurrentQuestData.id);
		Assert.Contains("QuestUI/descLabel: " + string.Format(LangPack.Get("Quest_KillUnit"), UnitTable.GetData(1).name, 0, 1), shown);
	}

	[Fact]
	public void PotionRunsItsTimerAndItsBuffEnds()
	{
		FinishTutorial();
		// Two potions are granted before Start, so the potion button has stock when the lobby is
		// built.
		SMUser.Instance.GainReward(new RewardResult(RewardType.Potion, 1, 0, 2));
		Start("Lobby");
		var potion = PotionManager.Instance.GetPotion(1);
		int count = potion.count;

		Run("click PotionButtonUI0.onClick");
		Assert.True(potion.isUse);
		Assert.Equal(count - 1, potion.count);
		Assert.True(BuffManager.Instance.GetBuffValue(SkillType.Attack) > 0);

		// Waiting 31 seconds runs past the potion's timer, after which isUse is false.
		Run("wait 31");
		Assert.False(potion.isUse);

		// With auto on, the next potion follows when one runs out, while any are left.
		SMUser.Instance.GainReward(new RewardResult(RewardType.Potion, 1, 0, 2));
		count = potion.count;
		Run("click PotionButtonUI0.onClickAuto", "wait 1");
		Assert.True(potion.auto);
		// Two potions are consumed: the one clicked and the one auto starts when it runs out. This
		// leaves count - 2 and isUse still true.
		Run("click PotionButtonUI0.onClick", "wait 31");
		Assert.True(potion.isUse);
		Assert.Equal(count - 2, potion.count);
	}

	[Fact]
	public void TappedBoxOpensAndPaysAndAdBoxNeedsTheVideo()
	{
		FinishTutorial();
		SMUser.Instance.AddBox(new Box(BoxTable.GetData(1), 1, BoxRewardType.UnitDropRandom), true);
		SMUser.Instance.AddBox(new Box(BoxTable.GetData(4), 1, BoxRewardType.UnitDropRandom), true);
		Start("Lobby");
		int boxes = SMUser.Instance.GetBoxCount(1), adBoxes = SMUser.Instance.GetBoxCount(4);
		// Setting LastOpenAdBoxTime to MinValue lets the test tell whether opening the ad box
		// stamped a new time.
		AdvertisementManager.LastOpenAdBoxTime = System.DateTime.MinValue;

		// Cell 0 holds box id 1 and cell 3 holds box id 4, so here a cell index is the box id
		// minus one.
		Run("click ThumbnailBoxCell0.onClick", "click ThumbnailBoxCell3.onClick");

		Assert.Equal(boxes - 1, SMUser.Instance.GetBoxCount(1));
		Assert.Equal(adBoxes - 1, SMUser.Instance.GetBoxCount(4));
		Assert.NotEqual(System.DateTime.MinValue, AdvertisementManager.LastOpenAdBoxTime);

		// Holding the box opens one at once and then one every 0.15 s until released.
		for (int i = 0; i < 10; i++) SMUser.Instance.AddBox(new Box(BoxTable.GetData(1), 1, BoxRewardType.UnitDropRandom), i == 9);
		boxes = SMUser.Instance.GetBoxCount(1);
		Run("click ThumbnailBoxCell0.onPress", "wait 1", "click ThumbnailBoxCell0.onRelease");
		// Holding for one second is expected to open at least three of the ten boxes, but not all
		// of them.
		Assert.True(SMUser.Instance.GetBoxCount(1) <= boxes - 3);
		Assert.True(SMUser.Instance.GetBoxCount(1) > 0);

		// Each reward kind comes up, and a kept item is revealed by name.
		System.Func<long> materials = () => InventoryManager.Instance.Materials.Values.Sum(m => (long)m.Count), potions = () => PotionManager.Instance.Potions.Values.Sum(p => (long)p.count),
			items = () => ItemManager.Instance.GetItemCount(1), wealth = () => Wealth.Instance.Gold + Wealth.Instance.Cash + Wealth.Instance.TowerTicket;
		long[] before = { materials(), potions(), items(), wealth() };
		bool revealed = false;
		for (int i = 0; i < 60; i++)
		{
			SMUser.Instance.AddBox(new Box(BoxTable.GetData(1), 1, BoxRewardType.UnitDropRandom), true);
			// Formatting GainPopupText with an empty argument leaves only its fixed text, so any
			// revealed item name matches. Sixty opens give every reward kind a chance to appear.
			revealed |= Run("click ThumbnailBoxCell0.onClick", "wait 0.5", "show").Contains(string.Format(LangPack.Get("GainPopupText"), ""));
		}
		Assert.True(revealed);
		Assert.True(materials() > before[0] && potions() > before[1] && items() > before[2] && wealth() > before[3]);

		// Monsters drop the other boxes too: blue and ad boxes, and the boss a fixed yellow one.
		int[] counts = { SMUser.Instance.GetBoxCount(2), SMUser.Instance.GetBoxCount(3), SMUser.Instance.GetBoxCount(4) };
		// GetReward(true) is called directly on units 1 and 3, 200 times each, to draw box drops
		// without fighting.
		for (int i = 0; i < 200; i++) { UnitTable.GetData(1).GetReward(true); UnitTable.GetData(3).GetReward(true); }
		Assert.True(SMUser.Instance.GetBoxCount(2) > counts[0] && SMUser.Instance.GetBoxCount(3) > counts[1] && SMUser.Instance.GetBoxCount(4) > counts[2]);
	}

	[Fact]
	public void TappedAdBirdPaysCashAfterTheVideo()
	{
		FinishTutorial();
		Start("Lobby");
		long cash = Wealth.Instance.Cash;

		// PlayBird spawns the bird at once instead of waiting for it. The tap and the confirm
		// click are expected to pay 10 cash.
		Run("click DecorationManager.PlayBird", "wait 1", "tap birdObject", "click CommonDiaRewardConfirmPopup.onClickOk");

		Assert.Equal(cash + 10, Wealth.Instance.Cash);
	}
}
