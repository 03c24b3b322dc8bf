/*
 * Checks the rewards granted when the lobby scene starts: offline gold for time away and the daily
 * attendance row. Each test writes the saved state into PlayerPrefs before Start, then reads the
 * payout against a baseline taken beforehand.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class RewardTests : GameTest
{
	[Fact]
	public void HoursAwayPayGoldAndRolledRewards()
	{
		FinishTutorial();
		// The last connect time is stored as ticks five hours back, so the expected gold is
		// GetGold(5) for the highest weapon owned.
		PlayerPrefs.SetString("SaveLastConnectTimeKey", DateTime.Now.AddHours(-5).Ticks.ToString());
		long gold = Wealth.Instance.Gold;

		Start("Lobby");

		int expected = OfflineRewardTable.GetData(InventoryManager.Instance.HighWeaponID).GetGold(5);
		Assert.True(expected > 0);
		Assert.Equal(gold + expected, Wealth.Instance.Gold);
		Assert.Contains("OfflineRewardPopup", Run("show"));
	}

	[Fact]
	public void AttendancePaysOncePerDayThroughTheWeek()
	{
		FinishTutorial();
		PlayerPrefs.DeleteKey(Config.SAVE_ATTENDANCE_KEY);
		AttendanceManager.Instance.LoadData();
		long gold = Wealth.Instance.Gold;

		Start("Lobby");
		Run("click OfflineRewardPopup.onClickOk", "wait 1");
		// On a fresh attendance record, the first lobby pays index 0 and no further reward is
		// pending. A second Start the same day keeps index 0.
		Assert.Equal(0, AttendanceManager.Instance.LastRewardIndex);
		Assert.False(AttendanceManager.Instance.ValidReward);

		Start("Lobby");
		Assert.Equal(0, AttendanceManager.Instance.LastRewardIndex);

		// A day later the second day's reward (200 gold) follows.
		PlayerPrefs.SetString(Config.SAVE_ATTENDANCE_KEY, Util.Encrypt("{\"LastRewardIndex\":0,\"LastDateTime\":\"" + DateTime.Now.AddDays(-1) + "\"}"));
		AttendanceManager.Instance.LoadData();
		gold = Wealth.Instance.Gold;
		Start("Lobby");
		Assert.Equal(1, AttendanceManager.Instance.LastRewardIndex);
		Assert.Equal(gold + 200, Wealth.Instance.Gold);
		Assert.Contains("AttendancePopup(Clone)/AttendanceCell1/valueLabel: 200", Run("click OfflineRewardPopup.onClickOk", "wait 1", "show"));

		// The seventh day pays what its pool row names.
		var pool = RewardPoolTable.GetData(AttendanceManager.ATTENDANCE_REWARD_POOL_ID);
		Assert.Equal(RewardType.Potion, pool.RewardTypes[6]);
		// Index 5 a day back means this Start pays index 6, the seventh day.
		PlayerPrefs.SetString(Config.SAVE_ATTENDANCE_KEY, Util.Encrypt("{\"LastRewardIndex\":5,\"LastDateTime\":\"" + DateTime.Now.AddDays(-1) + "\"}"));
		AttendanceManager.Instance.LoadData();
		int potions = PotionManager.Instance.GetPotion(pool.RewardIds[6]).count;
		Start("Lobby");
		Assert.Equal(6, AttendanceManager.Instance.LastRewardIndex);
		Assert.Equal(potions + pool.RewardValues[6], PotionManager.Instance.GetPotion(pool.RewardIds[6]).count);
	}
}
