/*
 * A monster in play: its row and its current HP. AddHP adds a (negative) change and calls the
 * death callback once, on the hit that takes HP to zero or below.
 */
using System;

public class Unit : Nullable
{
	public Unit(UnitData data)
	{
		UnitData = data;
		ResetInstance();
	}

	public UnitData UnitData { get; protected set; }

	public long HP { get { return UnitData.HP; } }

	public long CurrentHP { get; protected set; }

	public bool isDeath { get { return 0 >= CurrentHP; } }

	public void ResetInstance()
	{
		CurrentHP = HP;
	}

	public void AddHP(long v, Action<Unit> deathCallback)
	{
		if (isDeath) return;
		CurrentHP += v;
		if (isDeath && null != deathCallback)
		{
			deathCallback(this);
		}
	}
}
