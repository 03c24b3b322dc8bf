/*
 * Static row with a character's base stats and its model and skin names, filled from JSON on
 * construction and again whenever Update is called.
 */
using UnityEngine;

public class CharacterData : RHEntity
{
	// 변경 관련된 정보만 사용
	public int Attack { get; protected set; }
	public float AttackSpeed { get; protected set; }
	public float CriticalRate { get; protected set; }
	public float CriticalDamage { get; protected set; }
	public int HP { get; protected set; }
	public string Model { get; protected set; }	// Model 이름
	public string Skin { get; protected set; }	// 스킨 이름

	// Constructor
	#region Constructor

	public CharacterData( JSONObject data = null ) : base( null )
	{
		Init( data );
	}

	#endregion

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

	void setDatas( JSONObject data )
	{
		// Attack is read as an int here, while AwakenData reads its Attack as a long. All seven
		// fields are overwritten on every Update.
		Attack = data.GetInt( "Attack" );
		AttackSpeed = data.GetFloat( "AttackSpeed" );
		CriticalRate = data.GetFloat( "CriticalRate" );
		CriticalDamage = data.GetFloat( "CriticalDamage" );
		HP = data.GetInt( "HP" );
		Model = data.GetString( "Model" );
		Skin = data.GetString( "Skin" );
	}

	#endregion
}
