/*
 * Declares the PotionType enum and the static potion row. The row adds potion type, effect
 * duration, a fixed value, a skin name and a skill type to what InventoryEntity reads. Init and
 * Update run the base parsing first and then setDatas.
 */
using UnityEngine;

public enum PotionType
{
	None,
	Potion1_10_1,
	Potion1_10_2,
	Potion1_10_3,
	Potion1_100_1,
	Potion1_100_2,
	Potion1_100_3,
	Potion1_1000_1,
	Potion1_1000_2,
	Potion1_1000_3,
	Potion1_10000_1,
	Potion1_10000_2,
	Potion1_10000_3,
	Potion2_10_1,
	Potion2_10_2,
	Potion2_10_3,
	Potion2_100_1,
	Potion2_100_2,
	Potion2_100_3,
	Potion2_1000_1,
	Potion2_1000_2,
	Potion2_1000_3,
	Potion2_10000_1,
	Potion2_10000_2,
	Potion2_10000_3,
	Potion3_10_1,
	Potion3_10_2,
	Potion3_10_3,
	Potion3_100_1,
	Potion3_100_2,
	Potion3_100_3,
	Potion3_1000_1,
	Potion3_1000_2,
	Potion3_1000_3,
	Potion3_10000_1,
	Potion3_10000_2,
	Potion3_10000_3,
	Potion4_10_1,
	Potion4_10_2,
	Potion4_10_3,
	Potion4_100_1,
	Potion4_100_2,
	Potion4_100_3,
	Potion4_1000_1,
	Potion4_1000_2,
	Potion4_1000_3,
	Potion4_10000_1,
	Potion4_10000_2,
	Potion4_10000_3,
	PatrolPotion0,
	PatrolPotion_New_1,
	PatrolPotion_New_2,
	PatrolPotion_New_3
};

public class PotionData : InventoryEntity
{
	// Properties
	public PotionType potionType { get; protected set; }
	public float OperationalTime { get; protected set; } 	// 효과발생 제한시간
	public float Value { get; protected set; }				// 증가치 고정값
	public string Skin { get; protected set; }				// 스킨 이름
	public SkillType skillType { get; protected set; }

	// Constructor
	#region Constructor

	public PotionData( JSONObject data = null ) : base( null )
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
		// Both enum fields are converted from text with Util.Parse. The skin name comes from the
		// SkinName column, not from a column called Skin.
		potionType = Util.Parse<PotionType>( data.GetString( "PotionType" ) );
		OperationalTime = data.GetFloat( "OperationalTime" );
		Value = data.GetFloat( "Value" );
		Skin = data.GetString( "SkinName" );
		skillType = Util.Parse<SkillType>( data.GetString( "SkillType" ) ) ;
	}

	#endregion
}
