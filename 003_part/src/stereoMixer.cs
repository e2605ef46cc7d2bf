/*
 * Crossfades this object's sound against musicPlayer by the hero's x-y distance. Each volume is
 * scaled by the music or sound-effect setting that its flag selects.
 */
using UnityEngine;

public class stereoMixer : MonoBehaviour {
	
	
	public GameObject hero;
	public 	GameObject musicPlayer;
	public float thisFullVol;
	public int fullVolRange;
	public int mixRange;
	float origMusicPlayerVol;
	float volPercent;
	
	public bool MusicPisMusic;
	public bool ThisisMusic;
	bool isPlaying;
	float TaggerVolThat;
	float TaggerVolThis;
	// Use this for initialization
	void Start () {
		
		if(musicPlayer != null)
		origMusicPlayerVol = musicPlayer.audio.volume;
		
		
	}
	
	// Update is called once per frame
	void Update () {
	// Squared distance, so both ranges are in squared units: a mixRange of 100 means 10 units.
	float dist = ((Vector2)(hero.transform.position) - (Vector2)gameObject.transform.position).sqrMagnitude;
	
	
	if(MusicPisMusic)
	TaggerVolThat = Inventory.musicVolume;
	else TaggerVolThat = Inventory.sfxVolume;
	
	if(ThisisMusic)
	TaggerVolThis = Inventory.musicVolume;
	else TaggerVolThis = Inventory.sfxVolume;
	
	
	if(dist > mixRange){
		gameObject.audio.volume = 0;
		gameObject.audio.Stop();
		isPlaying = false;
		if(musicPlayer != null)
		musicPlayer.audio.volume = origMusicPlayerVol * TaggerVolThat;
		}
	if(dist < fullVolRange){
		
			gameObject.audio.volume = thisFullVol * TaggerVolThis;
			if(musicPlayer!=null)
			musicPlayer.audio.volume = 0;
		}
	
	if((dist > fullVolRange) && (dist < mixRange))
	{
		if(TaggerVolThis > 0.1f && !isPlaying)
		{
			gameObject.audio.Play();
			isPlaying = true;
		}
	
		
		// Linear fade between the ranges. With fullVolRange 25, mixRange 100 and dist 62.5, this
		// source gets (100 − 62.5) / 75 = 0.5 of full volume and the music the other 0.5.
		gameObject.audio.volume = ((mixRange - dist) / (mixRange - fullVolRange)) * thisFullVol * TaggerVolThis;
		if(musicPlayer != null)
		musicPlayer.audio.volume = ((dist - fullVolRange) / (mixRange - fullVolRange)) * origMusicPlayerVol * TaggerVolThat;
	}

	

		
	}
	
}
