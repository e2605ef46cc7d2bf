/*
 * Each frame checks the distance from a chosen object; once it is within range, broadcasts Opening
 * to the gate and disables itself, so it fires once.
 */
using UnityEngine;

public class GateOpen : MonoBehaviour 
{
	public GameObject gate;
	public GameObject thingToTriggerGate;
	public float distance;
	
	public void Update()
    {
		if(Vector3.Distance(thingToTriggerGate.transform.position, transform.position) <= distance)
		{
			gate.BroadcastMessage("SetState", Gate.GateState.Opening);
			this.enabled = false;
		}
    }
}
