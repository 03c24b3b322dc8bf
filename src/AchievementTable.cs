/*
 * Keeps every achievement row from the local "Achievements" table in one static list that all
 * instances share. Rows are found by a linear search on either ID or type.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchievementTable : Lorneren.DataTable
{
	// Table's name
	const string tableName = "Achievements";

	// Properties
	public static List<AchievementData> Datas { get { return s_datas; } }
	private static List<AchievementData> s_datas = new List<AchievementData>();

	// Constructor
	#region Constructor

	public AchievementTable()	{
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
		// The list is not cleared, so each call appends to what earlier calls added. A row is
		// skipped only when Contains, using the entity's Equals, already finds it.
		if( datas != null )	{
			for( int i=0; i<datas.Count; i++ )	{		
				AchievementData data = new AchievementData( datas[i] );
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

	public static AchievementData GetData( int id )
	{
		for( int i=0; i<Datas.Count;i++ )
		{
			if( Datas[i].id == id )
				return Datas[i];
		}
		return null;
	}

	/// <summary>
	/// Returns the first row in list order with that type, or null if there is none. When several
	/// rows share a type, only the earliest can be reached here.
	/// </summary>
	public static AchievementData GetData( AchievementType type )
	{
		for( int i=0; i<Datas.Count; i++ )
		{
			if( Datas[i].Type == type )
				return Datas[i];
		}
		return null;
	}
	#endregion
}
