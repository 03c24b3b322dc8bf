/*
 * Keeps the box-reward rows from the local "BoxRewards" table in a static list. Inserts append
 * without clearing, and GetData finds a row by ID with a linear search, returning null when it is
 * absent.
 */
using UnityEngine;
using System.Collections.Generic;

public class BoxRewardTable : Lorneren.DataTable
{
	// Table's name
	const string tableName = "BoxRewards";

	// Properties
	public static List<BoxRewardData> Datas { get { return s_datas; } }
	private static List<BoxRewardData> s_datas = new List<BoxRewardData>();

	// Constructor
	#region Constructor

	public BoxRewardTable()	{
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
		// Rows pile up across calls, and a duplicate is dropped only if Contains treats it as
		// equal.
		if( datas != null )	{
			for( int i=0; i<datas.Count; i++ )	{		
				BoxRewardData data = new BoxRewardData( datas[i] );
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

	public static BoxRewardData GetData( int id )
	{
		for( int i=0; i<Datas.Count; i++ )
		{
			if( Datas[i].id == id )
				return Datas[i];
		}
		return null;
	}

	#endregion
}
