/*
 * Declares the BoxType enum and the static row for one box. The row holds the box's type, parsed
 * from the BoxType column, and its icon file name, and both are set again by Init and by Update.
 */
using UnityEngine;

public enum BoxType	{ None, PropBox, ModaBox, EnchantBox, EnchantScroll, MaterialBox, WingBox, SkinBox, PotionBox
	, RingBox, GloveBox, NecklaceBox, MagicBox, EventRPSBox, BowBox, WingMRanking, BeardedAxeBox, KatanaBox, GreaveBox, NecklaceRanking, EarringBox
	, SwordBox, SkinRanking, SkillbookBox, ShieldBox, OscarBox, EnchantScrollBox
	, Yellow, Blue, Ad
}

public class BoxData : RHEntity
{
	// Properties
	public BoxType type { get; protected set; }
	public string IconFileName { get; protected set; }

	// Constructor
	#region Constructor

	public BoxData( JSONObject data = null ) : base( null )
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
		type = Util.Parse<BoxType>( data.GetString( "BoxType" ) );
		IconFileName = data.GetString( "IconFileName" );
	}

	#endregion
}
