/*
 * Sets its reached flag when a Hero-tagged collider enters its trigger and sends
 * EnableNextCheckpoint upward; enabling it or calling Reset clears the flag.
 */
using UnityEngine;

public class Checkpoint : MonoBehaviour {
	private GameObject hero;
	private bool reached;
	

	void Start () {
		hero = GameObject.FindGameObjectWithTag("Hero");
	}
	
	void OnTriggerEnter(Collider other) {
		if(other.tag == "Hero") {
			reached = true;
			SendMessageUpwards("EnableNextCheckpoint");
		}
	}
	
	private void OnEnable() {
		reached = false;
	}
	
	void OnTriggerEnter() {
	
	}
	
	public void Reset() {
		reached = false;
	}
}
