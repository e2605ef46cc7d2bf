/*
 * Runs one pillar of the puzzle. TakeDamage starts a 4-second active window with steam and a hit
 * animation, and reports PillarHit and later PillarDeactivated with its number to the parent.
 * After PuzzleComplete, the pillar plays a final steam burst and ignores further hits.
 */
using UnityEngine;
using System.Collections;

public class Pillar : MonoBehaviour {
	
	public bool activated;
	private bool complete;
	public int pillarNumber;
	public AudioClip pillarHit;
	
	private PackedSprite pillarPS;
	
	public GameObject pillarGO;
	
	// Use this for initialization
	void Awake () 
	{
		pillarPS = (PackedSprite)pillarGO.GetComponent("PackedSprite"); 
	}
	
	public void TakeDamage()
	{
		audio.PlayOneShot(pillarHit);
		if (!activated && !complete)
		{
			StartCoroutine("PillarActive");
			
			// Steam stops at 3.5 s, half a second before PillarActive clears activated at 4 s.
			StartCoroutine("DeactivateSteam");
			
			SendMessageUpwards("PillarHit", pillarNumber);
			
			audio.PlayOneShot(pillarHit);
		}
	}
	
	IEnumerator PillarActive()
	{
		audio.Play();
		
		activated = true;
	
		particleSystem.enableEmission = true;
	
		pillarPS.DoAnim("Hit");
		
		yield return new WaitForSeconds(4.0f);
		
		activated = false;
		
		SendMessageUpwards("PillarDeactivated", pillarNumber);
	}
	
	IEnumerator DeactivateSteam()
	{
		if (!complete)
		{
		
		yield return new WaitForSeconds(3.5f);
		
		audio.Stop();
		
		particleSystem.enableEmission = false;
		}
	}
	
	public void PuzzleComplete()
	{
		// Cancels a running PillarActive, so no PillarDeactivated reaches the parent once the
		// puzzle is solved.
		StopAllCoroutines();
		StartCoroutine("SteamComplete");
		tag = "Untagged";
		complete = true;
	}
	
	IEnumerator SteamComplete()
	{
		yield return new WaitForSeconds(2.5f);
		
		audio.Stop();
		
		particleSystem.enableEmission = true;
		
		yield return new WaitForSeconds(5.0f);
		
		gameObject.GetComponentInChildren<Depth>().enabled = true;
		
		particleSystem.enableEmission = false;
	}
}
