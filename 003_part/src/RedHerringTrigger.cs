/*
 * When the hero enters, sends Go to the crow and disables this trigger.
 */
using UnityEngine;

public class RedHerringTrigger : MonoBehaviour {
	
	public GameObject crow;
	
	
	void OnTriggerEnter(Collider other)
	{
		if(other.tag == "Hero")
		{
			crow.BroadcastMessage("Go");
			collider.enabled = false;
		}
	}
}
