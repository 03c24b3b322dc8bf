/*
 * Keeps the coupon rows from the local "Coupon" table in a static list and finds them by numeric
 * ID or by coupon code.
 */
using UnityEngine;
using System.Collections.Generic;

public class CouponTable : Lorneren.DataTable 
{
	// Table's name
	const string tableName = "Coupon";

	// Properties
	public static List<CouponData> Datas { get { return s_datas; } }
	private static List<CouponData> s_datas = new List<CouponData>();

	// Constructor
	#region Constructor

	public CouponTable()	{
	}

	#endregion

	// Public Method
	#region Public Method

	public void loadDatas()
	{
		LoadLocalFile( tableName, true );
	}

	#endregion

	// Virtual Method
	#region Virtual Method

	public override void InsertData( List<JSONObject> datas )
	{
		// Appends without clearing, and duplicates are filtered only through Contains.
		if( datas != null )	{
			for( int i=0; i<datas.Count; i++ )	{		
				CouponData data = new CouponData( datas[i] );
				if( !Datas.Contains( data ) )
				{
					Datas.Add( data );
				}
			}
		}
	}

	#endregion

	// Static Method
	#region Static Method

	public static CouponData GetData( int id )
	{
		for( int i=0; i<Datas.Count; i++ )
		{
			if( Datas[i].id == id )
				return Datas[i];
		}
		return null;
	}

	/// <summary>
	/// string.Equals is ordinal and case-sensitive, so "ABC" does not match "abc". The first
	/// matching row is returned, or null when there is none.
	/// </summary>
	public static CouponData GetData( string coupon )
	{
		for( int i=0; i<Datas.Count; i++ )
		{
			if( Datas[i].Coupon.Equals(coupon) )
				return Datas[i];
		}
		return null;
	}

	#endregion
}
