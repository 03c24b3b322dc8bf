/*
 * Static material row with no fields of its own. InventoryEntity does all the parsing, and
 * setDatas is empty.
 */
using UnityEngine;

public class MaterialData : InventoryEntity
{
	// Constructor
	#region Constructor

	public MaterialData( JSONObject data = null ) : base( null )
	{
		Init( data );
	}

	#endregion

	// Virtual Method
	#region Virtual Method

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
		
	}

	#endregion
}
