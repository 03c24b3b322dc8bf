/*
 * Static coupon row holding the code string, the type, the validity window and the reward ID,
 * parsed from JSON on construction and on Update.
 */
using UnityEngine;

public class CouponData : RHEntity
{
	// Properties
	public string Coupon { get; protected set; }			// 쿠폰PK
	public int Type { get; protected set; }					// 쿠폰 타입 ( gift = 0, event = 1 )
	public System.DateTime StartDate { get; protected set; }// 쿠폰의 시작일
	public System.DateTime EndDate { get; protected set; }	// 쿠폰의 만료일
	public int RewardID { get; protected set; }				// 쿠폰을 사용했을때의 보상ID

	// Constructor
	#region Constructor

	public CouponData( JSONObject data = null ) : base( null )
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

	void setDatas( JSONObject data )
	{
		Coupon = data.GetString( "Coupon" );
		Type = data.GetInt( "Type" );

		// StartDate가 NULL일때는 제한시간이 없다.
		System.DateTime getDate = System.DateTime.MinValue;
		// TryParse uses the current culture and sets getDate to DateTime.MinValue when the text
		// cannot be parsed. Its return value is ignored, so an empty date and a malformed date
		// both end up as MinValue.
		System.DateTime.TryParse( data.GetString( "StartDate" ), out getDate );
		StartDate = getDate;

		// EndDate가 NULL일때는 제한시간이 없다.
		getDate = System.DateTime.MinValue;
		System.DateTime.TryParse( data.GetString( "EndDate" ), out getDate );
		EndDate = getDate;

		RewardID = data.GetInt( "RewardID" );
	}

	#endregion
}
