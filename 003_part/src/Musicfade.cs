/*
 * Fades the attached audio source once FadeOut is called: each frame it lowers the volume by 0.05
 * and scales it by the global music volume, and below 0.1 it sets the volume to zero and, if
 * destroyThis is set, destroys this component.
 */
using UnityEngine;

public class Musicfade : MonoBehaviour {

	private bool fadeOut;
	
	public bool destroyThis;
	public bool dontDestroyOnLoad;
	
	private bool isPlaying;
		
	// Use this for initialization
	void Start () {
		if(dontDestroyOnLoad) {
			DontDestroyOnLoad(transform.gameObject);
			dontDestroyOnLoad = false;
		}
		if(!isPlaying) {
			isPlaying = true;
		}

	}
	
	// Update is called once per frame
	void Update () {
		if(fadeOut) {
			float volume = gameObject.audio.volume;
			volume -= 0.05f;
			gameObject.audio.volume = volume * Inventory.musicVolume;
			if(audio.volume < 0.1f) {
				audio.volume = 0f;
				if(destroyThis) {
					DestroyObject(this);
					Debug.Log("Destroy object");
				}

			}
		}
	
	}
	public void FadeOut() {
		fadeOut = true;	
	}
}
