using UnityEngine;

public class Cheat : MonoBehaviour {

	public bool cheat = false;
	
	// Use this for initialization
	void Start () {
	
		// Gives the sword and hurley only when enabled in the inspector.
		if(cheat){
		Inventory.hasSword = true;
		Inventory.hasHurley = true;
		}
	}
	
}
