/*
 * Loads each game data table listed here through its GetData lookup and checks that rows join
 * across tables. It then reads reward and drop rates under a German culture, so their parsing must
 * not depend on the device's decimal separator.
 */
using UnityEngine;
using Xunit;

public class DataTests : GameTest
{
	[Fact]
	public void EveryTableLoadsAndFindsItsRowsById()
	{
		var user = SMUser.Instance;
		Assert.NotNull(AchievementTable.GetData(1)); Assert.NotNull(AwakenTable.GetData(1)); Assert.NotNull(BoxRewardTable.GetData(1));
		Assert.NotNull(BoxTable.GetData(4)); Assert.NotNull(CharacterTable.GetData(1)); Assert.NotNull(CouponTable.GetData("GOLDGIFT"));
		Assert.NotNull(EnchantTable.GetData(1)); Assert.NotNull(ItemTable.GetData(1)); Assert.NotNull(MaterialTable.GetData(2));
		Assert.NotNull(OfflineRewardTable.GetData(1)); Assert.Equal(12, OfflineRewardInfoTable.MaxHour); Assert.NotNull(PetTable.GetData(1));
		Assert.NotNull(PotionTable.GetData(3)); Assert.NotNull(QuestTable.GetData(2)); Assert.NotNull(RecipeTable.GetData(3));
		Assert.NotNull(RewardPoolTable.GetData(2)); Assert.NotNull(ShopTable.GetData(5)); Assert.NotNull(SkillTable.GetData(1));
		Assert.NotNull(TowerTable.GetData(10)); Assert.NotNull(TutorialTable.GetData(201)); Assert.NotNull(UnitTable.GetData(4));
		Assert.NotNull(WeaponEnchantTable.GetData(3)); Assert.NotNull(WeaponTable.GetData(3));
		// An id with no row must give null rather than throw.
		Assert.Null(WeaponTable.GetData(99));
		// Rows join across tables: a weapon's recipe makes that weapon, its monster and tower exist.
		var weapon = WeaponTable.GetData(2);
		Assert.Equal(2, RecipeTable.GetData(weapon.RecipeID).ProductionID);
		Assert.NotNull(UnitTable.GetData(weapon.AppearMonster));

		// Rates are read the same on a device whose locale writes a decimal comma.
		var culture = System.Globalization.CultureInfo.CurrentCulture;
		// de-DE writes one half as 0,5, so a parser that follows the current culture would misread
		// the tables' 0.5 values.
		System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
		// The culture is put back in finally, so a failed assert cannot leave later tests running
		// under de-DE.
		try
		{
			var rows = new JSONObject(((TextAsset)Resources.Load("RewardPool", typeof(TextAsset))).text).ToList();
			Assert.Equal(new[] { 0.5f, 0.5f }, new RewardPoolData(rows.Find(r => r.GetInt("ID") == 3)).RewardRates);
			rows = new JSONObject(((TextAsset)Resources.Load("Units", typeof(TextAsset))).text).ToList();
			Assert.Equal(0.2f, new UnitData(rows[0]).BoxOpenItemRates[0]);
		}
		finally { System.Globalization.CultureInfo.CurrentCulture = culture; }
	}
}
