/*
 * Drags an object toward a target. Activate stores both and starts the sound, and Update then
 * passes the target's x and y with z 0 to MovableObject.Move each frame. Deactivate stops the
 * sound, sends Dropped and clears the stored objects.
 */
using UnityEngine;

public class GravityGun : MonoBehaviour 
{
	bool Active;
	GameObject ThingToMove;
	GameObject TheTarget;
	MovableObject movableObject;
	
	public void Activate(GameObject theTarget, GameObject thingToMove)
	{
		if(thingToMove != null)
		{
			Debug.Log("Activating grav gun");
			Active = true;
			TheTarget = theTarget;
			ThingToMove = thingToMove;
			movableObject = ThingToMove.GetComponent<MovableObject>();
			audio.Play();
		}
	}
	
	public void Deactivate()
	{
		if(ThingToMove != null)
		{
			Debug.Log("Deactivating grav gun");
			audio.Stop();
			ThingToMove.BroadcastMessage("Dropped");
			Active = false;
			TheTarget = null;
			ThingToMove = null;
		}
	}
	
	void Update()
	{
		if(Active && TheTarget != null && ThingToMove != null)
		{
			Vector3 target = new Vector3(TheTarget.transform.position.x, TheTarget.transform.position.y, 0);
			movableObject.Move(target);
		}
	}
}
