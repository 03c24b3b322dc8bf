/*
 * Holds the static row for one awakening step, parsed from JSON on construction and on Update.
 * Each stat is stored twice, as the increase this step adds and as the running total. Both come
 * straight from the row and nothing here derives one from the other, so the table data must keep
 * them consistent.
 */
using UnityEngine;

public class AwakenData : RHEntity
{
	// Properties
	public string IconFileName { get; protected set; }		// 아이콘의 파일 이름
	public string Model { get; protected set; }				// 메인화면, 전투화면 모델 파일 명
	public string Skin { get; protected set; }				// 스킨 파일 명
	public int Next { get; protected set; }					// 다음 각성 번호
	public int RecipeID { get; protected set; }				// 레시피 번호

	// 각성 효과 증가 정보
	public long Attack { get; protected set; }
	public float AttackSpeed { get; protected set; }
	public float CriticalRate { get; protected set; }
	public float CriticalDamage { get; protected set; }
	public int HP { get; protected set; }

	// 각성 효과 총 정보
	public long TotalAttack { get; protected set; }
	public float TotalAttackSpeed { get; protected set; }
	public float TotalCriticalRate { get; protected set; }
	public float TotalCriticalDamage { get; protected set; }
	public int TotalHP { get; protected set; }

	// 오라 이미지
	public string Aura { get; protected set; }

	// Constructor
	#region Constructor

	public AwakenData( JSONObject data = null ) : base( null )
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
		IconFileName = data.GetString( "IconFileName" );		// 아이콘의 파일 이름
		Model = data.GetString( "Model" );						// 메인화면, 전투화면 모델 파일 명
		Skin = data.GetString( "Skin" );						// 스킨 파일 명
		Next = data.GetInt( "Next" );							// 다음 각성 번호
		RecipeID = data.GetInt( "RecipeID" );					// 레시피 번호

		// Keys are read with no presence check, so what a missing key yields depends on
		// JSONObject's getters.
		Attack = data.GetLong( "Attack" );
		AttackSpeed = data.GetFloat( "AttackSpeed" );
		CriticalRate = data.GetFloat( "CriticalRate" );
		CriticalDamage = data.GetFloat( "CriticalDamage" );
		HP = data.GetInt( "HP" );

		TotalAttack = data.GetLong( "TotalAttack" );
		TotalAttackSpeed = data.GetFloat( "TotalAttackSpeed" );
		TotalCriticalRate = data.GetFloat( "TotalCriticalRate" );
		TotalCriticalDamage = data.GetFloat( "TotalCriticalDamage" );
		TotalHP = data.GetInt( "TotalHP" );

		Aura = data.GetString( "Aura" );
	}

	#endregion
}
