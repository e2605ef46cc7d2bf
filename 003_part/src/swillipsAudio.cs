/*
 * Starts the attached AudioSource when ActiveateSwillips is called.
 */
using UnityEngine;

public class swillipsAudio : MonoBehaviour {

	void ActiveateSwillips(){
		
		audio.Play();
		
		}
	
	
	
}
