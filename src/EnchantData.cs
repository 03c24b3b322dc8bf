/*
 * Static enhancement row giving five stats (attack, attack speed, critical rate, critical damage,
 * HP). For each it holds a price, the increase for one step and a running total of increases.
 * Values are parsed from JSON on construction and on Update. The totals are read from the row
 * rather than summed here, so the table data itself must keep them in step with the per-step
 * increments.
 */
using UnityEngine;

public class EnchantData : RHEntity
{
	// Properties
	// 가격
	public int AttackPrice { get; protected set; }
	public int AttackSpeedPrice { get; protected set; }
	public int CriticalRatePrice { get; protected set; }
	public int CriticalDamagePrice { get; protected set; }
	public int HpPrice { get; protected set; }

	// 강화 증가률
	public float AttackIncrement { get; protected set; }
	public float AttackSpeedIncrement { get; protected set; }
	public float CriticalRateIncrement { get; protected set; }
	public float CriticalDamageIncrement { get; protected set; }
	public float HpIncrement { get; protected set; }

	// 총 강화 증가률
	public float TotalAttackIncrement { get; protected set; }
	public float TotalAttackSpeedIncrement { get; protected set; }
	public float TotalCriticalRateIncrement { get; protected set; }
	public float TotalCriticalDamageIncrement { get; protected set; }
	public float TotalHpIncrement { get; protected set; }

	// Constructor
	#region Constructor

	public EnchantData( JSONObject data = null ) : base( null )
	{
		Init( data );
	}

	#endregion

	// Virtual Method
	#region Virtual Method

	// Database Insert시 처리
	public override void Init( JSONObject data )
	{
		base.Init( data );

		setDatas( data );
	}

	// Upate시 처리
	public override void Update( JSONObject data )
	{
		base.Update( data );

		setDatas( data );
	}

	// Init 및 Update시 처리
	void setDatas( JSONObject data )
	{
		// Fields are set in stat groups of price, increment and total, not in declaration order.
		// Each assignment stands alone, so the order has no effect, and every field is overwritten
		// on each Update.
		AttackPrice = data.GetInt( "AttackPrice" );					// Attack 증가치 업그레이드
		AttackIncrement = data.GetFloat( "AttackIncrement" );
		TotalAttackIncrement = data.GetFloat( "TotalAttackIncrement" );
		AttackSpeedPrice = data.GetInt( "AttackSpeedPrice" );				// AttackSpeed 증가치 업그레이드
		AttackSpeedIncrement = data.GetFloat( "AttackSpeedIncrement" );
		TotalAttackSpeedIncrement = data.GetFloat( "TotalAttackSpeedIncrement" );
		CriticalRatePrice = data.GetInt( "CriticalRatePrice" );		// CriticalRate 증가치 업그레이드
		CriticalRateIncrement = data.GetFloat( "CriticalRateIncrement" );
		TotalCriticalRateIncrement = data.GetFloat( "TotalCriticalRateIncrement" );
		CriticalDamagePrice = data.GetInt( "CriticalDamagePrice" );		// CriticalDamage 증가치 업그레이드
		CriticalDamageIncrement = data.GetFloat( "CriticalDamageIncrement" );
		TotalCriticalDamageIncrement = data.GetFloat( "TotalCriticalDamageIncrement" );
		HpPrice = data.GetInt( "HpPrice" );							// HP 증가치 업그레이드
		HpIncrement = data.GetFloat( "HpIncrement" );
		TotalHpIncrement = data.GetFloat( "TotalHpIncrement" );
	}

	#endregion
}
