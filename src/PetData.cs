/*
 * Static pet row with no fields of its own. The base type does all the parsing, and setDatas is
 * empty.
 */
using UnityEngine;

public class PetData : RHEntity 
{
	// Constructor
	#region Constructor

	public PetData( JSONObject data = null ) : base( null )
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
