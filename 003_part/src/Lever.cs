using UnityEngine;

/// <summary>
/// Lever1 needs at least three children: child 1 is shown and child 2 is hidden, which gives the
/// pulled look.
/// </summary>
public class Lever : MonoBehaviour {
	
	//attach this to a Lever in the air
	
	//reference to the thing that needs to be activated
	public GameObject thingToActivate;
	
	
	//state 1
	public void Lever1()
	{
		transform.GetChild(1).renderer.enabled = true;
		transform.GetChild(2).renderer.enabled = false;
		audio.Play();
		thingToActivate.BroadcastMessage("Activate");
	}
}
