/*
 * When the hero enters, broadcasts Closing to the gate; the first object of any kind to enter also
 * disables this trigger.
 */
using UnityEngine;

public class GateClose : MonoBehaviour 
{
	public GameObject gate;
	
	void OnTriggerEnter(Collider other)
	{
		GameObject hero = GameObject.FindGameObjectWithTag("Hero");
		
		if(other.gameObject == hero.gameObject)
		gate.BroadcastMessage("SetState", Gate.GateState.Closing);
		
		collider.enabled = false;
	}
}
