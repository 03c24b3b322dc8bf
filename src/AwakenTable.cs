/*
 * Keeps the awakening rows from the local "Awakens" table in a static list. Rows can be looked up
 * by ID, or searched for the one with the largest ID.
 */
using UnityEngine;
using System.Collections.Generic;

public class AwakenTable : Lorneren.DataTable
{
	// Table's name
	const string tableName = "Awakens";

	// Properties
	public static List<AwakenData> Datas { get { return s_datas; } }
	private static List<AwakenData> s_datas = new List<AwakenData>();

	// Constructor
	#region Constructor

	public AwakenTable()	{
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
			// The list is cleared first, unlike most of these tables, so a reload replaces the
			// rows instead of adding to them.
			Datas.Clear();
			for( int i=0; i<datas.Count; i++ )	{		
				AwakenData data = new AwakenData( datas[i] );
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

	public static AwakenData GetData( int id )
	{
		for( int i=0; i<Datas.Count; i++ )
		{
			if( Datas[i].id == id )
				return Datas[i];
		}
		return null;
	}

	/// <summary>
	/// Rows with IDs 3, 7 and 5 in list order give the row with ID 7, and an empty list gives null.
	/// The bool conversion on the candidate tells whether one has been picked yet.
	/// </summary>
	public static AwakenData GetHighData()
	{
		AwakenData data = null;
		for( int i=0; i<Datas.Count; i++ )
		{
			if( (bool)data == false )
				data = Datas[i];
			else if( data.id < Datas[i].id )
				data = Datas[i];
		}

		return data;
	}

	#endregion
}
