/*
 * The lobby roulette: one free spin a day. Spin rolls one of the eight slots that RouletteUI
 * shows, pays its diamonds and spends the day's free spin.
 */
using System;
using UnityEngine;

public class RouletteManager : DH_Singleton<RouletteManager>
{
	public static readonly int[] Values = { 1, 2, 3, 5, 10, 20, 30, 50 };

	static string Today { get { return DateTime.Now.ToString("yyyyMMdd"); } }

	public bool isFree
	{
		get { return PlayerPrefs.GetString(Config.SAVE_ROULETTE_KEY) != Today; }
	}

	/// <summary>Returns the slot index that the spin lands on, or -1 when today's spin is used.</summary>
	public int Spin()
	{
		if (!isFree)
			return -1;
		int index = UnityEngine.Random.Range(0, Values.Length);
		PlayerPrefs.SetString(Config.SAVE_ROULETTE_KEY, Today);
		SMUser.Instance.GainReward(new RewardResult(RewardType.Diamond, 0, 0, Values[index]));
		return index;
	}
}
