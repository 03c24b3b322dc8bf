/*
 * Keeps the item rows from the local "Items" table in a static list, with a linear lookup by ID.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemTable : Lorneren.DataTable
{
	// Table's name
	const string tableName = "Items";
	
	// Properties
	public static List<ItemData> Datas { get { return s_datas; } }
	private static List<ItemData> s_datas = new List<ItemData>();

	// Constructor
	#region Constructor

	public ItemTable()	{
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
		// Rows pile up across calls because nothing clears the list. A row is skipped only when
		// Contains already finds an equal one.
		if( datas != null )	{
			for( int i=0; i<datas.Count; i++ )	{		
				ItemData data = new ItemData( datas[i] );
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

	public static ItemData GetData( int id )
	{
		// Returns null when no row has the ID.
		for( int i=0; i<Datas.Count;i++ )
		{
			if( Datas[i].id == id )
				return Datas[i];
		}
		return null;
	}

	#endregion
}
