/*
 * Plays the activate or deactivate clip as a one-shot when asked.
 */
using UnityEngine;

public class golemAudio : MonoBehaviour {
	
	public AudioClip activate;
	public AudioClip deactivate;
	
	
	public void Activate() {
		audio.PlayOneShot(activate);
	}
	
	public void Deactivate() {
		audio.PlayOneShot(deactivate);
	}
}
