/*
 * Keeps this object across scene loads until AllowDestroy destroys it.
 */
using UnityEngine;

public class questToGladeMusic : MonoBehaviour {
	bool destroy = false;
	
	void Update () {
		if(!destroy) {
			DontDestroyOnLoad(gameObject);
		}
	}
	public void AllowDestroy() {
		Destroy(this.gameObject);
	}
}
