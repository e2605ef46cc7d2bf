/*
 * Replaces whatever the AudioSource plays with the ambience clip, restarting playback.
 */
using UnityEngine;

public class StopThatMusic : MonoBehaviour {
	
	public AudioClip ambience;

	void StopMusic () {
		audio.Stop();
		audio.clip = ambience;
		audio.Play();
		
		
	}
}
