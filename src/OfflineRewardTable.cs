/*
 * Keeps the offline-reward rows from the local "OfflineReward" table in a static list, looked up
 * by ID.
 */
using UnityEngine;
using System.Collections.Generic;

public class OfflineRewardTable : Lorneren.DataTable
{
	// Table's name
	const string tableName = "OfflineReward";

	// Properties
	public static List<OfflineRewardData> Datas { get { return s_datas; } }
	private static List<OfflineRewardData> s_datas = new List<OfflineRewardData>();

	// Constructor
	#region Constructor

	public OfflineRewardTable()	{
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
		if( datas != null )	{
			// The list is cleared before each insert, so a reload replaces the rows rather than
			// adding to them.
			Datas.Clear();
			for( int i=0; i<datas.Count; i++ )	{		
				OfflineRewardData data = new OfflineRewardData( datas[i] );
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

	public static OfflineRewardData GetData( int id )
	{
		// A linear search that returns null when the ID is absent.
		for( int i=0; i<Datas.Count;i++ )
		{
			if( Datas[i].id == id )
				return Datas[i];
		}
		return null;
	}

	#endregion
}
