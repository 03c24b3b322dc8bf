/*
 * Holds the single-row offline-reward settings in static properties: the hour cap, the hour
 * interval that OfflineRewardData.GetGold divides by, and per-slot reward types, IDs and icon
 * scales. Only the first loaded row is used, and Set can also be called directly to overwrite the
 * values. The per-slot arrays run in parallel and are read by index, except icon scale, which is
 * read by reward type.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

public class OfflineRewardInfoTable : Lorneren.DataTable
{
	// Table's name
	const string tableName = "OfflineRewardInfo";

	// Properties
	public static int MaxHour { get; protected set; }
	public static int IntervalHour { get; protected set; }
	public static RewardType[] RewardTypes { get; protected set; }
	public static int[] RewardIds { get; protected set; }
	public static float[] RewardIconScale { get; protected set; }

	// Constructor
	#region Constructor

	public OfflineRewardInfoTable()	{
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
		if( datas != null && 0 < datas.Count )
		{
			JSONObject data = datas[0];
			Set( data );
		}
	}

	public static void Set( JSONObject obj )
	{
		if( obj != null )
		{
			MaxHour = obj.GetInt( "MaxHour" );
			IntervalHour = obj.GetInt( "IntervalHour" );

			// A missing or empty column keeps the previous array. Non-numeric segments make
			// int.Parse or float.Parse throw.
			if( obj.Get( "RewardTypes" ) != null && 0 < obj.GetString( "RewardTypes" ).Length )
			{
				var arr = obj.GetString( "RewardTypes" ).Split( '/' );
				if( 0 < arr.Length )
				{
					RewardTypes = new RewardType[ arr.Length ];
					for( int i=0; i<arr.Length; i++ )
					{
						RewardTypes[i] = Util.Parse<RewardType>( arr[i] );
					}
				}
			}
			if( obj.Get( "RewardIds" ) != null && 0 < obj.GetString( "RewardIds" ).Length )
			{
				var arr = obj.GetString( "RewardIds" ).Split( '/' );
				if( 0 < arr.Length )
				{
					RewardIds = new int[ arr.Length ];
					for( int i=0; i<arr.Length; i++ )
					{
						RewardIds[i] = int.Parse( arr[i] );
					}
				}
			}
			if( obj.Get( "RewardIconScale" ) != null && 0 < obj.GetString( "RewardIconScale" ).Length )
			{
				var arr = obj.GetString( "RewardIconScale" ).Split( '/' );
				if( 0 < arr.Length )
				{
					RewardIconScale = new float[ arr.Length ];
					for( int i=0; i<arr.Length; i++ )
					{
						RewardIconScale[i] = float.Parse( arr[i], CultureInfo.InvariantCulture );
					}
				}
			}
		}
	}

	#endregion


	// Static Method
	#region Static Method
	public static RewardType GetRewardType( int index )
	{
		// An index at or past the end gives RewardType.None, and GetRewardId below gives 0 in the
		// same case.
		if( index < RewardTypes.Length )
			return RewardTypes[ index ];
		return RewardType.None;
	}

	public static int GetRewardId( int index )
	{
		if( index < RewardIds.Length )
			return RewardIds[ index ];
		return 0;
	}

	public static float GetIconScale( RewardType type )
	{
		// Returns the scale at the first slot with that type. For example, types "Gold/Item" with
		// scales "1/0.5" give 0.5 for Item, and a type that is not listed gives 1. RewardIconScale
		// needs at least as many entries as RewardTypes.
		for( int i=0; i<RewardTypes.Length; i++ )
		{
			if( type == RewardTypes[i] )
				return RewardIconScale[i];
		}

		return 1;
	}
	#endregion
}
