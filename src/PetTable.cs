/*
 * Keeps the pet rows from the local "Pets" table in a static list, searched by ID.
 */
using UnityEngine;
using System.Collections.Generic;

public class PetTable : Lorneren.DataTable
{
	// Table's name
	const string tableName = "Pets";

	// Properties
	public static List<PetData> Datas { get { return s_datas; } }
	private static List<PetData> s_datas = new List<PetData>();

	// Constructor
	#region Constructor

	public PetTable()	{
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
		// Appends without clearing, and a row already present by Equals is skipped.
		if( datas != null )	{
			for( int i=0; i<datas.Count; i++ )	{		
				PetData data = new PetData( datas[i] );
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

	public static PetData GetData( int id )
	{
		// Returns the first matching ID, or null.
		for( int i=0; i<Datas.Count;i++ )
		{
			if( Datas[i].id == id )
				return Datas[i];
		}
		return null;
	}

	#endregion
}
