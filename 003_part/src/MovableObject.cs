/*
 * Object that another component drags by calling Move with a world position. Optional clamps limit
 * local y to bottomClamp..topClamp and pin local x to its starting value; either clamp also forces
 * local z to 0. A Dropped message runs the overridable DoAfterDrop hook and then forwards Dropped
 * to TheKeyHole.
 */
using UnityEngine;

public class MovableObject : MonoBehaviour
{
	public GameObject TheKeyHole;
	public bool ClampedPosition;
	public float topClamp;
	public float bottomClamp;
	public bool ClampXAxis;
	/// <summary>
	/// Captured in Start, and only when ClampXAxis is set then.
	/// </summary>
	private float xpos;	//remember what the x position starts at

	protected Transform myTransform;
	public GameObject interactiveObject;
	
	void Start()
	{
		myTransform = transform;
		
		if ( ClampXAxis )
		{
			xpos = myTransform.localPosition.x;
		}
	}
	
	public void Move( Vector3 TargetPos )
	{
		myTransform.position = TargetPos;
		
		if (ClampedPosition)
		{
			// Example: with topClamp 2, a local y of 3.5 becomes 2, with z set to 0.
			if ( myTransform.localPosition.y > topClamp )
			{
				myTransform.localPosition = new Vector3(myTransform.localPosition.x, topClamp, 0 );
			}
			else if ( myTransform.localPosition.y < bottomClamp )
			{
				myTransform.localPosition = new Vector3(myTransform.localPosition.x, bottomClamp, 0 );
			}
		}
		
		if ( ClampXAxis )
		{
			myTransform.localPosition = new Vector3( xpos, myTransform.localPosition.y, 0 );
		}
	}
	
	void Dropped()
	{
		DoAfterDrop();

		if ( TheKeyHole != null )
		{
			TheKeyHole.BroadcastMessage( "Dropped" );
		}
	}
	
	/// <summary>
	/// Subclass hook that runs before the keyhole is told about the drop.
	/// </summary>
	public virtual void DoAfterDrop()
	{

	}
}
