/*
 * On Awake, runs a scripted reveal with the hero disabled. It pans to lookat, shakes the camera
 * while the door sound plays, slides secretDoor up 8 units, switches audio to the non-looping
 * openEnd clip, and enables the light and levelLoader1. It then pans back, and two seconds later
 * restores the hero and activates SparkoBots.
 */
using UnityEngine;
using System.Collections;

public class CheckQuestStateDungeon : MonoBehaviour {
	
	public GameObject levelLoader;
	public GameObject NewLoader;
	public GameObject secretDoor;
	public GameObject lookat;
	public GameObject theLight;
	public GameObject levelLoader1;
	GameObject sparkoBots;
	public AudioClip openEnd;	
	// Use this for initialization
	void Awake () {
		StartCoroutine("PanDelay");
		// GameObject.Find only returns active objects, so SparkoBots must be active at Awake to be
		// cached.
		sparkoBots = GameObject.Find("SparkoBots");
	}
	
	
	IEnumerator PanDelay()
	{
		Hero.heroIsActive = false;
		yield return new WaitForSeconds(1);
		Camera.mainCamera.GetComponent<CameraCode>().StartPan(lookat.gameObject,false);
		yield return new WaitForSeconds(2);
		Camera.mainCamera.BroadcastMessage("Shake",5f);
		audio.Play();
		yield return new WaitForSeconds(1);
		iTween.MoveBy(secretDoor,new Vector3(0f,8f,0f),5f);
		yield return new WaitForSeconds(1);
		audio.Stop();
		audio.loop = false;
		audio.clip = openEnd;
		audio.Play();
		theLight.SetActive(true);
		levelLoader1.SetActive(true);
		Hero.heroIsActive = false;
		yield return new WaitForSeconds(2);
		Debug.Log("heroIsActive = "+Hero.heroIsActive);
		// CameraCode's panBack re-enables the hero on arrival, which can happen before the final
		// assignment below.
		Camera.mainCamera.GetComponent<CameraCode>().PanBackToHero();
		yield return new WaitForSeconds(2);
		Hero.heroIsActive = true;
		sparkoBots.SetActive(true);
	}
	
}
