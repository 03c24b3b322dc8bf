using Xunit;

public class RouletteTests : GameTest
{
	[Fact]
	public void FreeSpinPaysItsSlotOncePerDay()
	{
		var roulette = DH_Singleton<RouletteManager>.Instance;
		UnityEngine.PlayerPrefs.DeleteKey(Config.SAVE_ROULETTE_KEY);
		long cash = Wealth.Instance.Cash;

		int index = roulette.Spin();

		Assert.Equal(cash + RouletteManager.Values[index], Wealth.Instance.Cash);
		Assert.False(roulette.isFree);
		Assert.Equal(-1, roulette.Spin());
	}
}
