/*
 * Crossfades wind on this object against the music player by the hero's squared distance: under
 * 500 the wind is 0.3 and the music silent, over 1000 the wind is off and the music full, and in
 * between the music rises linearly, e.g. 750 gives 0.5.
 */
using UnityEngine;

public class bridgeWind : MonoBehaviour {
	public GameObject hero;
	public GameObject musicPlayer;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		float delta = (hero.transform.position - gameObject.transform.position).sqrMagnitude;
		musicPlayer.audio.volume = (hero.transform.position.x - gameObject.transform.position.x)/100f;
		
		if(delta > 1000) {
			gameObject.audio.volume = 0f;
			musicPlayer.audio.volume = 1f;
		}
		if(delta < 500) {
			gameObject.audio.volume = 0.3f;
			musicPlayer.audio.volume = 0f;
		}
		if(delta > 500 && delta < 1000) {
			gameObject.audio.volume = 0.4f - ((delta - 500f)/500);
			Debug.Log("wind vol" + (1f - ((delta - 500f)/500)));
			musicPlayer.audio.volume = (delta - 500f)/500;
			Debug.Log("other vol" + ((delta - 500f)/500));
		}
	}
}
