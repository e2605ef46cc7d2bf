/*
 * Runs a scripted rock slide when a trigger named RockTrigger enters. It stops camera following,
 * sets the camera's left limit, tapers rock emission from 10 to 0 over one second, slides RocksEnd
 * 9 units along x, then pans the camera back to the hero.
 */
using UnityEngine;
using System.Collections;

public class RockSlide : MonoBehaviour 
{
	public ParticleSystem dust,rocks;
	public GameObject RocksEnd;
	private GameObject hero, CameraFollowObject;
	public float limitLeft;

	void OnTriggerEnter(Collider other)
	{
		// Any collider tagged HeroWeapon touching this costs the hero 20 health.
		if(other.tag == "HeroWeapon")
		{
			GameObject.FindGameObjectWithTag("Hero").GetComponent<HeroHealth>().TakeDamage(20);
		}


		if(other.name == "RockTrigger")
		{
			// Disabling this collider first stops the sequence from starting twice.
			collider.enabled = false;
			other.isTrigger = false;
			StartCoroutine("FinalSequence");
	
		}
	}
	
	IEnumerator FinalSequence()
	{
		
		CameraFollowObject = GameObject.Find("CameraFollow");
		CameraFollowObject.BroadcastMessage("Deactivate");
		Camera.mainCamera.GetComponent<CameraCode>().leftLimit = limitLeft;
		rocks.GetComponent<ParticleSystem>().emissionRate = 10;
		iTween.MoveBy(RocksEnd, new Vector3(9f, 0, 0), 1f);
		yield return new WaitForSeconds(0.5f);
		rocks.GetComponent<ParticleSystem>().emissionRate = 5;
		yield return new WaitForSeconds(0.5f);
		rocks.GetComponent<ParticleSystem>().emissionRate = 0;
		dust.GetComponent<ParticleSystem>().enableEmission = false;
		yield return new WaitForSeconds(1f);
		hero = GameObject.FindGameObjectWithTag("Hero");
		Camera.mainCamera.GetComponent<CameraCode>().target = hero;
		Camera.mainCamera.GetComponent<CameraCode>().PanBackToHero();
	}
}
