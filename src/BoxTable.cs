/*
 * Keeps the box rows from the local "Boxs" table in a static list and looks them up by ID.
 */
using UnityEngine;
using System.Collections.Generic;

public class BoxTable : Lorneren.DataTable
{
	// Table's name
	const string tableName = "Boxs";

	// Properties
	public static List<BoxData> Datas { get { return s_datas; } }
	private static List<BoxData> s_datas = new List<BoxData>();

	// Constructor
	#region Constructor

	public BoxTable()	{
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
		// Appends without clearing, so repeated loads keep earlier rows. Contains, through the
		// entity's Equals, decides which new rows are skipped.
		if( datas != null )	{
			for( int i=0; i<datas.Count; i++ )	{		
				BoxData data = new BoxData( datas[i] );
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

	public static BoxData GetData( int id )
	{
		// A linear scan where the first match wins, or null when there is none.
		for( int i=0; i<Datas.Count;i++ )
		{
			if( Datas[i].id == id )
				return Datas[i];
		}
		return null;
	}

#endregion
}
