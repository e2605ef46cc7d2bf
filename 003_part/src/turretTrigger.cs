/*
 * On Awake, sends Activate to each object in thingsToTrigger and its children, then marks the
 * trigger as hit.
 */
using UnityEngine;

public class turretTrigger : MonoBehaviour {
	
	public GameObject[] thingsToTrigger;
	bool hitTrigger;
	
	void Awake(){
		if(hitTrigger == false)
		activateTurret();
	
	}
	
	void activateTurret(){
		foreach (GameObject go in thingsToTrigger)
		{
			go.BroadcastMessage("Activate");
		}
		hitTrigger = true;
	}
}
