/*
 * The player's money: gold, cash (diamonds) and tower tickets. Add and Use change a value and save
 * it at once (encrypted in PlayerPrefs); Use refuses, spending nothing, when the value is short.
 */
using UnityEngine;

public class Wealth : DH_Singleton<Wealth>
{
	const string SAVE_GOLD_KEY = "SaveGoldKey";
	const string SAVE_CASH_KEY = "SaveCashKey";
	const string SAVE_TOWER_TICKET_KEY = "SaveTowerTicketKey";

	public Wealth()
	{
		Gold = load(SAVE_GOLD_KEY);
		Cash = load(SAVE_CASH_KEY);
		TowerTicket = load(SAVE_TOWER_TICKET_KEY);
	}

	public long Gold { get; private set; }
	public long Cash { get; private set; }
	public long TowerTicket { get; private set; }

	public void AddGold(long v) { Gold += v; save(SAVE_GOLD_KEY, Gold); }
	public void AddCash(long v) { Cash += v; save(SAVE_CASH_KEY, Cash); }
	public void AddTowerTicket(long v) { TowerTicket += v; save(SAVE_TOWER_TICKET_KEY, TowerTicket); }

	public bool UseGold(long v)
	{
		if (Gold < v) return false;
		AddGold(-v);
		return true;
	}

	public bool UseCash(long v)
	{
		if (Cash < v) return false;
		AddCash(-v);
		return true;
	}

	public bool UseTowerTicket(long v)
	{
		if (TowerTicket < v) return false;
		AddTowerTicket(-v);
		return true;
	}

	static long load(string key)
	{
		string text = PlayerPrefs.GetString(key, string.Empty);
		long v;
		return long.TryParse(string.IsNullOrEmpty(text) ? "0" : Util.Decrypt(text), out v) ? v : 0;
	}

	static void save(string key, long v)
	{
		PlayerPrefs.SetString(key, Util.Encrypt(v.ToString()));
		PlayerPrefs.Save();
	}
}
