/*
 * Static offline-reward row holding three slash-separated lists: gold amounts indexed by
 * elapsed-time bucket, per-slot reward counts, and the drop chance for each slot. GetGold turns
 * hours into a bucket using OfflineRewardInfoTable.IntervalHour. GetReward rolls each slot on its
 * own.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

public class OfflineRewardData : RHEntity
{
	// Properties
	public int[] Golds { get; protected set; }
	public int[] RewardValues { get; protected set; }
	public float[] RewardRates { get; protected set; }

	// Constructor
	#region Constructor

	public OfflineRewardData( JSONObject data = null ) : base( null )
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
		// A missing or empty column leaves the array as it was, which is null on the first Init. A
		// non-numeric or empty segment makes int.Parse throw.
		if( data.Get( "Golds" ) != null && 0 < data.GetString( "Golds" ).Length )
		{
			var arr = data.GetString( "Golds" ).Split( '/' );
			if( 0 < arr.Length )
			{
				Golds = new int[ arr.Length ];
				for( int i=0; i<arr.Length; i++ )
				{
					Golds[i] = int.Parse( arr[i] );
				}
			}
		}

		if( data.Get( "RewardValues" ) != null && 0 < data.GetString( "RewardValues" ).Length )
		{
			var arr = data.GetString( "RewardValues" ).Split( '/' );
			if( 0 < arr.Length )
			{
				RewardValues = new int[ arr.Length ];
				for( int i=0; i<arr.Length; i++ )
				{
					RewardValues[i] = int.Parse( arr[i] );
				}
			}
		}

		if( data.Get( "RewardRates" ) != null && 0 < data.GetString( "RewardRates" ).Length )
		{
			var arr = data.GetString( "RewardRates" ).Split( '/' );
			if( 0 < arr.Length )
			{
				RewardRates = new float[ arr.Length ];
				for( int i=0; i<arr.Length; i++ )
				{
					RewardRates[i] = float.Parse( arr[i], CultureInfo.InvariantCulture );
				}
			}
		}
	}

	#endregion


	// Public Method
	#region Public Method

	public int GetGold( int hour )
	{
		// For example, hour 7 with IntervalHour 2 gives 3.5, which floors to bucket 3. Past the
		// end of Golds the result is 0.
		int index = Mathf.FloorToInt( (float)hour / (float)OfflineRewardInfoTable.IntervalHour );
		if( index < Golds.Length )
			return Golds[ index ];
		return 0;
	}

	public Dictionary<int, int> GetReward()
	{
		Dictionary<int, int> Reward = new Dictionary<int, int>();

		for( int i=0; i<RewardRates.Length; i++ )
		{
			// Random.value lies in [0, 1], so a rate of 0.25 includes the slot on about a quarter
			// of calls. Keys are slot indexes, and each value is RewardValues at the same index.
			float rate = Random.value;
			if( RewardRates[i] > rate )
			{
				Reward.Add( i, RewardValues[i] );
			}
		}

		return Reward;
	}

	#endregion
}
