/*
 * When a Hero-tagged collider enters this trigger, the object tagged musicPlayer is looked up and
 * destroyed on the next Update.
 */
using UnityEngine;

public class killGladeMusic : MonoBehaviour {
	
	GameObject MP;
	bool fadeOut;
	
	void OnTriggerEnter(Collider other) {
		if(other.tag == "Hero") {
			MP = GameObject.FindWithTag("musicPlayer");
			fadeOut = true;
		}
	}
	void Update(){
		if(fadeOut && MP != null){
			MP.audio.volume -= 0.05f;
			Destroy(MP);
		if(MP.audio.volume < 0.1f){
			}
		}
	}
}
