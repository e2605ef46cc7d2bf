/*
 * Fires once when an object tagged "Hero" enters: it broadcasts both activation messages, then
 * removes this component.
 */
using UnityEngine;

public class BirdTrigger : MonoBehaviour {
	void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Hero") {
			BroadcastMessage ("ActivateBirds");
			BroadcastMessage ("ActiveateSwillips");
			Destroy (this);
		}
	}
}
