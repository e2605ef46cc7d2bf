/*
 * While an object tagged Hero is inside this trigger, the hero is told ChangeToWood; on leaving,
 * it is told RevertMaterial.
 */
using UnityEngine;

public class walkingAudioChanger : MonoBehaviour {
	
	public GameObject hero;
	Component walkingAudio;
	
	void OnTriggerEnter(Collider other){
		
		if(other.tag == "Hero"){
			hero.BroadcastMessage("ChangeToWood");
			}
		}
		
	void OnTriggerExit(Collider other){
		
		if(other.tag == "Hero"){
			hero.BroadcastMessage("RevertMaterial");
			}
		}
}
