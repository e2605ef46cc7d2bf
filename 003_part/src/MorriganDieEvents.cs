/*
 * When Die arrives, tells the music player to FadeOut, then 3 seconds later sets the player's clip
 * to ambient and plays it.
 */
using UnityEngine;
using System.Collections;

public class MorriganDieEvents : MonoBehaviour {

	public GameObject musicPlayer;
	public AudioClip ambient;
	
	void Start()
	{
	}
	
	void Update () 
	{
	}
	
	void Die()
	{
		//fade music out here
		musicPlayer.BroadcastMessage( "FadeOut" );
		
		
		StartCoroutine("ambience");
		
	}
	
	IEnumerator ambience()
	{
		yield return new WaitForSeconds(3.0f);
		
		musicPlayer.audio.clip = ambient;
		musicPlayer.audio.Play();
	}
	
	void stopDoingStuff()
	{
		
	}
}
