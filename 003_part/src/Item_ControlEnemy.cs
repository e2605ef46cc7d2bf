/*
 * Item effect that makes one enemy attack another for a set time. After ItemEffect sets use, each
 * frame casts a ray from the first camera under the pointer. The first enemy hit becomes the
 * controlled one and a different enemy hit later becomes its target. ControlEnemy then redirects
 * the controlled enemy, restores both after the wait and destroys the item.
 */
using UnityEngine;
using System.Collections;

public class Item_ControlEnemy : MonoBehaviour 
{
	private bool use;
	public float controlTime;
	private RaycastHit hit;
	private bool waitForSecondTouch;
	
	public GameObject enemyToControl;
	public GameObject enemyToAttack;
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(use == true)
		{
			Ray ray = Camera.allCameras[0].ScreenPointToRay(Input.mousePosition);
			
			if (Physics.Raycast(ray,out hit,10000))
			{
				string hitTag = hit.collider.gameObject.tag;			
				 if(hitTag == "Enemy")
				{
					//first touch control enemy	
					if(waitForSecondTouch == true)
					{
						enemyToAttack = hit.collider.gameObject;
						if(enemyToAttack != enemyToControl)
						{
							print ("Second Enemy");
							use = false;
							StartCoroutine(ControlEnemy(controlTime));
						}
						else
						{
							// Hitting the same enemy again clears the target and keeps waiting for
							// a different enemy.
							enemyToAttack = null;
						}
					}
					else
					{
						print ("First Enemy");
						enemyToControl = hit.collider.gameObject;
						waitForSecondTouch = true;
					}
				}	
			}
		}
		
	}
	private IEnumerator ControlEnemy(float waitTime)
	{
		// While the effect lasts, the target is tagged Hero and the controlled enemy is told to
		// treat it as its hero. Afterwards the target is retagged Enemy and the controlled enemy
		// is pointed at whatever object then carries the Hero tag.
		enemyToAttack.tag = "Hero";
		enemyToControl.BroadcastMessage("changeHero", enemyToAttack);
		
		yield return new WaitForSeconds(waitTime);
		
		enemyToAttack.tag = "Enemy";
		enemyToControl.BroadcastMessage("changeHero", GameObject.FindGameObjectWithTag("Hero"));
		
		
		
		
		DestroyImmediate(gameObject);
		
	}
	
	public void ItemEffect()
	{
		use = true;
	}
	
	public void PickedUp()
	{
		//disable rendered and collider 
		renderer.enabled = false;
		collider.enabled = false;
		
	}

}
