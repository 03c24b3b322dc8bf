/*
 * Defines the achievement tab and type enums and the static row for one achievement, which is
 * parsed from JSON on construction and again on Update. Per-level columns are slash-separated
 * strings split into parallel arrays indexed by level. Each getter returns a sentinel once the
 * level leaves the range set by the number of goals.
 */
using UnityEngine;

public enum AchievementTab	{ Once, Repeat, None }
public enum AchievementType
{
	none,
	Attack,
	AttackSpeed,
	CriticalRate,
	CriticalDamage,
	Ur,
	SsrModaBox,
	SREnchantBox,
	SREnchantScroll,
	UrMaterialBox,
	UrSkinBox,
	TownGold,
	TownItem,
	FarmGold,
	FarmLuckyGold,
	DiceGold,
	DiceLuckyGold,
	PowerEquip,
	PowerDrag,
	ClearStageNormal,
	ClearStageCrevice,
	ClearStageDeepCrevice,
	ClearStageTomb,
	ClearStageLuckyTower,
	ClearStageTowerGold,
	ClearStageTowerShopCenter,
	PackageWeekly,
	PackageMonthly,
	NoOffsetUr,
	NoOffsetExceptUr,
	AddFriend,
	Arena,
	UsePotion,
	TowerEnter,
	OpenBox,
	MakeWeapon,
	KillUnit,
	CharacterEnchant,
	Access
}

public class AchievementData : RHEntity
{
	// Properties
	public AchievementTab Tab { get; protected set; }
	public AchievementType Type { get; protected set; }
	public int TargetID { get; protected set; }
	public string IconFileName { get; protected set; }
	public int MaxLevel { get; protected set; }
	public int[] Goals;
	public RewardType[] RewardTypes;
	public int[] RewardItemIds;
	public int[] RewardItemValues;

	// Constructor
	#region Constructor

	public AchievementData( JSONObject data = null ) : base( null )
	{
		Init( data );
	}

	#endregion

	// Virtual Method
	#region Virtual Method

	public override void Init( JSONObject data )
	{
		base.Init( data );

		setDatas( data );
	}

	public override void Update( JSONObject data )
	{
		base.Update( data );

		setDatas( data );
	}

	// Init 및 Update시 처리
	void setDatas( JSONObject data )
	{
		Tab = Util.Parse<AchievementTab>( data.GetString( "Tab" ) );
		Type = Util.Parse<AchievementType>( data.GetString( "Type" ) );
		TargetID = data.GetInt( "TargetID" );
		IconFileName = data.GetString( "IconFileName" );

		// For example, "100/500/1000" gives Goals {100, 500, 1000} and MaxLevel 3. An empty string
		// leaves Goals and MaxLevel as they were. int.Parse throws on a non-numeric or empty
		// segment, such as the middle one in "100//500".
		if( 0 < data.GetString( "Goals" ).Length )
		{
			// 목표치 파싱
			var arr = data.GetString( "Goals" ).Split('/');
			MaxLevel = arr.Length;	// Mission의 레벨 최대치
			Goals = new int[ arr.Length ];
			for( int i=0; i<arr.Length; i++ )
			{
				Goals[ i ] = int.Parse( arr[i] );
			}
		}

		// The reward arrays are never checked against MaxLevel. The getters below index them with
		// any level under MaxLevel, so each list needs at least as many entries as Goals.
		if( 0 < data.GetString( "RewardTypes" ).Length )
		{
			// 보상타입 파싱
			var arr = data.GetString( "RewardTypes" ).Split('/');
			RewardTypes = new RewardType[ arr.Length ];
			for( int i=0; i<arr.Length; i++ )
			{
				RewardTypes[ i ] = Util.Parse<RewardType>( arr[i] );
			}
		}

		if( 0 < data.GetString( "RewardItemIds" ).Length )
		{
			// 보상아이템 파싱
			var arr = data.GetString( "RewardItemIds" ).Split('/');
			RewardItemIds = new int[ arr.Length ];
			for( int i=0; i<arr.Length; i++ )
			{
				RewardItemIds[ i ] = int.Parse( arr[i] );
			}
		}

		if( 0 < data.GetString( "RewardItemValues" ).Length )
		{
			// 보상수량 파싱
			var arr = data.GetString( "RewardItemValues" ).Split('/');
			RewardItemValues = new int[ arr.Length ];
			for( int i=0; i<arr.Length; i++ )
			{
				RewardItemValues[ i ] = int.Parse( arr[i] );
			}
		}
	}

	#endregion


	// Public Method
	#region Public Method

	public int GetGoal( int level )
	{
		// Returns -1 outside 0..MaxLevel-1. Achievement.onReward checks isAllComplete first, so
		// this -1 is not compared against progress after the final level.
		if( 0 <= level && level < MaxLevel )
			return Goals[ level ];
		return -1;
	}

	// 보상 타입은 무엇인지?
	public RewardType GetRewardType( int level )
	{
		if( 0 <= level && level < MaxLevel )
			return RewardTypes[ level ];
		return RewardType.None;
	}

	/// <summary>
	/// Uses the same bound as GetGoal, and -1 marks that there is no item.
	/// </summary>
	public int GetRewardItemId( int level )
	{
		if( 0 <= level && level < MaxLevel )
			return RewardItemIds[ level ];
		return -1;
	}
	
		// 보상 수량은 얼마인지?
	public int GetRewardValue( int level )
	{
		if( 0 <= level && level < MaxLevel )
			return RewardItemValues[ level ];
		return -1;
	}

	#endregion
}
