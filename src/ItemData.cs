/*
 * Static item row that adds only the DropSkin name to what InventoryEntity reads. Init and Update
 * run the base parsing first and then set DropSkin.
 */
using UnityEngine;

public class ItemData : InventoryEntity
{
	// Properties
	public string DropSkin { get; protected set; }

	// Constructor
	#region Constructor

	public ItemData( JSONObject data = null ) : base( null )
	{
		Init( data );
	}

	#endregion

	// Public Method
	#region Public Method

	public override void Init( JSONObject data )
	{
		base.Init( data );

		setDatas( data );
	}

	public override void Update( JSONObject data )
	{
		base.Update( data );

		setDatas( data );
	}

	// Init 및 Update시 처리
	void setDatas( JSONObject data )
	{
		DropSkin = data.GetString( "DropSkin" );
	}

	#endregion
}
