/*
 * Static box-reward row whose fields all come from DropEntity. The constructor, Init and Update
 * only forward to the base, and setDatas adds nothing.
 */
using UnityEngine;


public class BoxRewardData : DropEntity
{
	// Constructor
	#region Constructor

	public BoxRewardData( JSONObject data = null )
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
