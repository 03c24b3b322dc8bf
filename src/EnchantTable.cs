/*
 * Keeps the enhancement rows from the local "Enchants" table in a static list, searched by ID.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnchantTable : Lorneren.DataTable
{
	// Table's name
	const string tableName = "Enchants";

	// Properties
	public static List<EnchantData> Datas { get { return s_datas; } }
	private static List<EnchantData> s_datas = new List<EnchantData>();

	// Constructor
	#region Constructor

	public EnchantTable()	{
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
		// Each call appends to the list, which is never cleared here. Rows that the entity's
		// Equals finds already present are skipped.
		if( datas != null )	{
			for( int i=0; i<datas.Count; i++ )	{		
				EnchantData data = new EnchantData( datas[i] );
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

	public static EnchantData GetData( int id )
	{
		// Returns the first row with a matching ID, or null.
		for( int i=0; i<Datas.Count; i++ )
		{
			if( Datas[i].id == id )
				return Datas[i];
		}
		return null;
	}

	#endregion
}
