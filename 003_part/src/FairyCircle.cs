/*
 * Each fairy circle grants one extra maximum health point the first time the hero enters it, and
 * the static circlesFound list remembers which numbered circles were taken. Start numbers the
 * circles from the level index and marks those already in the list as found. Entering a circle
 * plays a sound, moves its particle effect onto the hero and starts a coroutine that winds the
 * effect down. New circles also refill health, add to the inventory count and broadcast the item
 * image messages to the hero.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FairyCircle : MonoBehaviour {
	
	// Particles
	public ParticleSystem healthFire;
	public ParticleSystem healthFire2;
	public AudioClip[] healthNoise;
	
	
	public Texture2D Icon;
	public Rect IconRect;
	
	void Awake()
	{
		
	}
	
	GameObject hero;
	
	
	public int fairyCirleNumber;
	/// <summary>
	/// Static, so it survives scene loads and lets a revisited level know which of its circles were
	/// already collected.
	/// </summary>
	public static List<int> circlesFound = new List<int>();
	
	bool used = false;
	public bool foundThisOne;
	
	void Start () 
	{
		fairyCirleNumber = Application.loadedLevel;
		
		GameObject[] fairyArr = GameObject.FindGameObjectsWithTag("FairyCircle");
		
		Debug.Log("Fairy Circle Count " + fairyArr.Length);
		
		for(int i = 1; i < fairyArr.Length; i++)
		{
			// Builds the number by joining digit strings: in level 3, i = 12 gives "3" + "12" =
			// 312.
			fairyArr[i].GetComponentInChildren<FairyCircle>().fairyCirleNumber = (int.Parse(fairyCirleNumber.ToString() + i.ToString()));	
			Debug.Log(fairyArr[i].GetComponentInChildren<FairyCircle>().fairyCirleNumber);
			
			if(circlesFound.Contains(fairyArr[i].GetComponentInChildren<FairyCircle>().fairyCirleNumber))
			{
				fairyArr[i].GetComponentInChildren<FairyCircle>().foundThisOne = true;			
			}
			
		}
	
	
			if(circlesFound.Contains(fairyCirleNumber))
			{
				foundThisOne = true;	
			}
			
		
		

		
		hero = GameObject.FindGameObjectWithTag("Hero");
	}
	

	

	
	void OnTriggerEnter(Collider other) 
	{
		//Hero triggers the fairy circle
		if (other.tag == "Hero" && used != true)
		{

			audio.PlayOneShot(healthNoise[Random.Range(0,healthNoise.Length)]);

			//set used to true so that the circle can only be used once
			used = true;
	
			GameObject heroObject = GameObject.FindGameObjectWithTag("Hero");
			
			
			this.healthFire.transform.parent = heroObject.transform;
			// Puts the effect at the hero's position, moved 60 units back on Z.
			this.healthFire.transform.position = new Vector3(heroObject.transform.position.x, heroObject.transform.position.y, heroObject.transform.position.z - 60f);
			this.healthFire.GetComponent<ParticleSystem>().emissionRate += 50;
			
			Destroy(healthFire2.gameObject);
			
			StartCoroutine("DestroyHealthStream");
			
			if(!foundThisOne)
			{
				hero.BroadcastMessage("IsItem", false);
				hero.BroadcastMessage("setStartEnd");
				HealthLevel.maxHealth++;
				// Raising the maximum also fully refills current health to the new maximum.
				HealthLevel.kuHealth = HealthLevel.maxHealth;
				
				circlesFound.Add(fairyCirleNumber);
				
				Inventory.faeryFound++;
				
				foreach(int item in circlesFound)
				{
					Debug.Log(item);	
				}
				
				hero.BroadcastMessage("SetItemImage", Icon);
				hero.BroadcastMessage("SetItemPos", IconRect);
				hero.BroadcastMessage("StartAnim");
				
			}
			
			foundThisOne = true;
			
		}
	}
	
	IEnumerator DestroyHealthStream()
	{
		// 1.5 s after the trigger, the +50 boost is taken back along with 50 more; after another
		// 0.5 s emission is set to zero.
		yield return new WaitForSeconds(1.5f);
		
		this.healthFire.GetComponent<ParticleSystem>().emissionRate -= 100;
		yield return new WaitForSeconds(.5f);
		this.healthFire.GetComponent<ParticleSystem>().emissionRate = 0;

	}
}
