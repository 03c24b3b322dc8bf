/*
 * Keeps the material rows from the local "Materials" table in a static list. Inserts append, and
 * GetData finds a row by ID or returns null when it is missing.
 */
using UnityEngine;
using System.Collections.Generic;

public class MaterialTable : Lorneren.DataTable
{
	// Table's name
	const string tableName = "Materials";

	// Properties
	public static List<MaterialData> Datas { get { return s_datas; } }
	private static List<MaterialData> s_datas = new List<MaterialData>();

	// Constructor
	#region Constructor

	public MaterialTable()	{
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
		// Without a Clear, a second load adds to the first. Contains, through the entity's Equals,
		// is the only duplicate filter.
		if( datas != null )	{
			for( int i=0; i<datas.Count; i++ )	{		
				MaterialData data = new MaterialData( datas[i] );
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

	public static MaterialData GetData( int id )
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
