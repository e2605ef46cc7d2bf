/*
 * Closes the front gate the first time the hero comes near, then removes itself.
 */
using UnityEngine;

public class KuTrap : MonoBehaviour {
	
	private GameObject hero;
	private GameObject gate;
	private bool trapActive = true;
	
	void Start () {
		hero = GameObject.FindGameObjectWithTag("Hero");
		gate = GameObject.Find("GateFront");
	}
	
	void Update () {
		
		if (trapActive) {
			
			float heroDistance = (hero.transform.position - transform.position).sqrMagnitude;

			// A squared distance under 10 means the hero is within about 3.16 units.
			if(heroDistance < 10 ) {
				
				trapActive = false;
				
				gate.BroadcastMessage("SetState", Gate.GateState.Closing);
				
				DestroyImmediate(this.gameObject);
			}
		}

	}
}
