/*
 * Keeps the character rows from the local "Characters" table in one static list that every
 * instance shares, with a linear lookup by ID.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterTable : Lorneren.DataTable
{
	// Table's name
	const string tableName = "Characters";

	// Properties
	public static List<CharacterData> Datas { get { return s_datas; } }
	private static List<CharacterData> s_datas = new List<CharacterData>();

	// Constructor
	#region Constructor

	public CharacterTable()	{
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
		// Nothing is cleared, so loading twice appends a second set of rows unless Contains
		// matches the existing ones.
		if( datas != null )	{
			for( int i=0; i<datas.Count; i++ )	{		
				CharacterData data = new CharacterData( datas[i] );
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

	public static CharacterData GetData( int id )
	{
		for( int i=0; i<Datas.Count;i++ )
		{
			if( Datas[i].id == id )
				return Datas[i];
		}
		return null;
	}

	#endregion
}
