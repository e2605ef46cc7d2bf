/*
 * Keeps Inventory.isTransition true for exactly this object's lifetime.
 */
using UnityEngine;

public class TransitionMarker : MonoBehaviour {
	
	
	void Awake() {
		Inventory.isTransition = true;
	}
	
	void OnDestroy() {
		Inventory.isTransition = false;
	}
}
