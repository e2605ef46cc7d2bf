using UnityEngine;
using System.Collections;

public class Item_Decoy : MonoBehaviour 
{
	private bool use;
	
	private RaycastHit hit;
	
	public GameObject decoyToCreate;
	private GameObject theHero;
	
	public float decoyTime;
	
	public GameObject decoyPickupSprite;
	public GameObject decoyUsedSprite;

	// Use this for initialization
	void Start () 
	{
		theHero = GameObject.FindGameObjectWithTag("Hero");
		theHero.tag = "Hero";	
		
		if(decoyUsedSprite.active == true)
		{
			decoyUsedSprite.active = false;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		// use is cleared as soon as the coroutine starts, so only one decoy timer runs.
		if(use == true)
		{
			StartCoroutine(DecoyTime(decoyTime));

		}
	}
	
	private IEnumerator DecoyTime(float waitTime)
	{
		use = false;

		// The hero gets its tag back at once, while enemies keep chasing the decoy until they look
		// again after the wait.
		theHero.tag = "Hero";	
		tag = "Untagged";

		
		//wait for x amount of sec
		//set enemys to finding the actual hero again	
		yield return new WaitForSeconds(waitTime);
		
		// Each enemy searches again once the decoy is no longer tagged, so they go back to chasing
		// the real hero.
		GameObject[] gos = GameObject.FindGameObjectsWithTag("Enemy");
		foreach (GameObject go in gos) 
		{
					go.BroadcastMessage("findHero");
		}

		//destroy decoy when done
		
		DestroyImmediate(gameObject);
		
	}
	
	public void ItemEffect()
	{
	
		print ("The item Effect decoy");
		
		Ray ray = Camera.allCameras[0].ScreenPointToRay(Input.mousePosition);
			
			if (Physics.Raycast(ray,out hit,10000))
			{
				string hitTag = hit.collider.gameObject.tag;	
				print (hit.collider.gameObject.tag);
			
				if(hitTag == "Enemy")
				{
					//no use on enemy
				}
				else if(hitTag == "Targetable")
				{
					print ("Create Decoy at " + hit.point.x + " " + hit.point.y);
					decoyUsedSprite.active = true;
					decoyPickupSprite.active = false;
					collider.enabled = true;
					// The decoy is moved to the clicked point in world space before it is
					// unparented from the hero.
					transform.position = Vector3.zero;
					transform.Translate(hit.point.x,hit.point.y,0);
					transform.parent = null;
					
					//it becomes the hero
					tag = "Hero";
					// Enemies look for the object tagged "Hero", so moving the tag to the decoy
					// draws them to it.
					theHero.tag = "Untagged";
					
					//the enemies are attracted to it
					GameObject[] gos = GameObject.FindGameObjectsWithTag("Enemy");
					foreach (GameObject go in gos) 
					{
						go.BroadcastMessage("findHero");
					}
					
					use = true;
					
				}
			}
		
	}
	
	public void PickedUp()
	{
	//disable rendered and collider 
		decoyUsedSprite.active = false;
		decoyPickupSprite.active = false;
		collider.enabled = false;
		
	}
}
