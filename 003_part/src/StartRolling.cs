/*
 * On each frame the hero is within about 1.73 units (a squared distance under 3), sends
 * BeginTimeTrial to its ancestors.
 */
using UnityEngine;

public class StartRolling : MonoBehaviour {
	private GameObject hero;
	
	void Start () {
		hero = GameObject.FindGameObjectWithTag("Hero");
	}
	
	// Update is called once per frame
	void Update () {
		float distance = (hero.transform.position - transform.position).sqrMagnitude;
		
		if(distance < 3) {
			SendMessageUpwards("BeginTimeTrial");
		}
	}
}
