/*
 * Boss intro cutscene. The hero entering the trigger starts MorriganStartEvent, which freezes the
 * hero, closes and shows the barrier, pans the camera to lookat, swaps the lighting, flickers the
 * boss in, fades the music, turns the hero to stone and starts dialogue. AfterDialogueEvent plays
 * a curse and runs AfterDialogue, which shows the shield and health bar, pans to lookatNew, frees
 * the hero and destroys this object. OnDestroy drops every reference before unloading assets.
 */
using UnityEngine;
using System.Collections;

public class MorriganIntro : MonoBehaviour 
{
	//lookat 0
	public GameObject lookat;
	//lookat 1
	public GameObject lookatNew;
	
	/// <summary>
	/// Needs both a collider and an AudioSource, since the intro enables one and plays the other.
	/// </summary>
	public GameObject BarrierCollider;
	public GameObject[] BarrierSprites;
	
	public GameObject lightlayer1;
	public GameObject lightlayer2;
	public GameObject torch1;
	public GameObject torch2;
	
	public GameObject lightthing;
	public GameObject morriganSprite;
	
	public GameObject Shield;
	public GameObject healthBar;
	
	public GameObject dialogue;
	
	public GameObject morrigan;
	public GameObject hero;
	
	public GameObject musicPlayer;
	public AudioClip curse;
	public AudioClip music;
	
	public GameObject morriganSupSpr;
	
	void Awake()
	{
	}
	
	/// <summary>
	/// Nulls the references so that Resources.UnloadUnusedAssets and the forced GC can free assets
	/// only this object held.
	/// </summary>
	void OnDestroy()
	{
		Debug.Log("Destroy");
		
		BarrierCollider = null;
		
		Shield = null;
		healthBar = null;
		
		dialogue = null;
		
		morrigan = null;
		hero = null;
		
		musicPlayer = null;
		
		morriganSprite = null;
		
		curse = null;
		music = null;
		
		lightlayer1 = null;
		lightlayer2 = null;
		torch1 = null;
		torch2 = null;
		
		lightthing = null;
		
		morriganSupSpr = null;
		
		lookat = null;
		lookatNew = null;
		
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}
	
	void OnTriggerEnter ( Collider other )
	{
		if ( other.tag == "Hero" )
		{
			
			StartCoroutine("MorriganStartEvent");
		}
	}
	
	IEnumerator MorriganStartEvent()
	{
		// Clears the static hero flag and forces the hero to Idle so it stops where it is during
		// the cutscene.
		Hero.heroIsActive = false;
	
	GameObject.FindGameObjectWithTag( "Hero" ).GetComponent<Hero>().currentAction = Hero.Action.Idle;
		
		BarrierCollider.collider.enabled = true;
		
		//Play Sound here
		BarrierCollider.audio.Play();
		
		
		//Play Morrigans Sound
		morrigan.audio.Play();
		
		yield return new WaitForSeconds(2.0f);
		for ( int i = 0; i < BarrierSprites.Length; i++)
		{
			BarrierSprites[i].renderer.enabled = true;
		}
		
		yield return new WaitForSeconds(2.0f);
		
		Camera.mainCamera.GetComponent<CameraCode>().StartPan( lookat, false );
		
		
		yield return new WaitForSeconds(4.0f);
		
		lightlayer1.renderer.enabled = false;
		lightlayer2.renderer.enabled = true;
		
		torch1.renderer.enabled = true;
		torch2.renderer.enabled = true;
		
		yield return new WaitForSeconds(2.0f);
		
		morriganSprite.GetComponent<MeshRenderer>().enabled = true;
		lightthing.GetComponent<MeshRenderer>().enabled = true;
	

		// Four 0.1 s toggles flicker the boss sprite, and it ends visible.
		yield return new WaitForSeconds(0.1f);
		
		morriganSprite.GetComponent<MeshRenderer>().enabled = false;
		
		yield return new WaitForSeconds(0.1f);
		
		morriganSprite.GetComponent<MeshRenderer>().enabled = true;
		
		yield return new WaitForSeconds(0.1f);
		
		morriganSprite.GetComponent<MeshRenderer>().enabled= false;
		
		yield return new WaitForSeconds(0.1f);
		
		morriganSprite.GetComponent<MeshRenderer>().enabled = true;
		
		
		musicPlayer.BroadcastMessage("FadeOut");
		
			yield return new WaitForSeconds(1.5f);
		
		
	
		// The new clip is set now but only played after the stone change and dialogue start, 1.5 s
		// after the fade began.
		musicPlayer.audio.clip = music;
		
		hero.BroadcastMessage("ChangeToStone");

		dialogue.BroadcastMessage("StartTalking");
		
		musicPlayer.audio.Play();
	}
	
	public void AfterDialogueEvent()
	{
		StartCoroutine( "AfterDialogue" );
		audio.PlayOneShot( curse );
	}
	
	IEnumerator AfterDialogue()
	{
		
		yield return new WaitForSeconds(2);
			
		Shield.GetComponent<MeshRenderer>().enabled = true;
		yield return new WaitForSeconds(1);
		healthBar.GetComponent<MeshRenderer>().enabled = true;
		// The bar blinks off and on over 1.1 s and ends visible.
		yield return new WaitForSeconds(0.2f);
		healthBar.GetComponent<MeshRenderer>().enabled = false;
		yield return new WaitForSeconds(0.2f);
		healthBar.GetComponent<MeshRenderer>().enabled = true;
		yield return new WaitForSeconds(0.4f);
		healthBar.GetComponent<MeshRenderer>().enabled = false;
		yield return new WaitForSeconds(0.3f);
		healthBar.GetComponent<MeshRenderer>().enabled = true;
		
		
		yield return new WaitForSeconds(1);
		yield return new WaitForSeconds(1);
		
		Camera.mainCamera.GetComponent<CameraCode>().StartPan( lookatNew, true );
		// Setting target after the pan keeps the camera on lookatNew.
		Camera.mainCamera.GetComponent<CameraCode>().target = lookatNew;
		
		
		yield return new WaitForSeconds(3);
			
		//Hero is Active Again
		Hero.heroIsActive = true;
		
		dialogue.SetActive(false);
		
		yield return new WaitForSeconds(1.25f);
		
		// Destroying the object fires OnDestroy's cleanup and ends this coroutine.
		DestroyImmediate(gameObject);
	}

}
