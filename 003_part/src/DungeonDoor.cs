/*
 * Opens a door. Activate waits 0.1 seconds in intro_utilityRoom scenes or 1 second elsewhere,
 * plays the open animation, moves the door in z, removes the blocker and its own collider, enables
 * the level loader's collider and half a second later shows the light.
 */
using UnityEngine;
using System.Collections;

public class DungeonDoor : MonoBehaviour 
{
	private PackedSprite packedSprite;
	
	private Vector3 startPos;

	public GameObject blocker;
	public GameObject theLevelLoader;
	public GameObject theLight;
	public bool ChangeDepthOnOpen = true;
	
	void Awake()
	{
		packedSprite = GetComponent<PackedSprite>();
		startPos = this.transform.position;
	}

	public void TurnOn()
	{
		Debug.Log("turned on");
		packedSprite.PlayAnim("on");
	}

	public void Activate()
	{
		StartCoroutine("Delay");
	}

	IEnumerator Delay()
	{		
	if(Application.loadedLevelName.StartsWith("intro_utilityRoom"))
		{
			yield return new WaitForSeconds(0.1f);
		}

		else
		{
			yield return new WaitForSeconds(1);
		}

		packedSprite.PlayAnim("open");

		
		// Depth uses startPos from Awake, so any x or y movement since then is undone; z is -200
		// here and -55 in intro_utilityRoom.
		if(ChangeDepthOnOpen && !Application.loadedLevelName.StartsWith("intro_utilityRoom"))
		{
			transform.position = new Vector3(startPos.x, startPos.y, -200);
		}

		if(ChangeDepthOnOpen && Application.loadedLevelName.StartsWith("intro_utilityRoom"))
		{
			transform.position = new Vector3(startPos.x, startPos.y, -55);
		}
		
		if(blocker != null)
		{
			DestroyImmediate(blocker);
		}
		
		if(collider != null)
		{
			collider.enabled = false;
		}	

		// An inactive level loader is left alone.
		if(theLevelLoader != null && theLevelLoader.activeInHierarchy)
		{
		theLevelLoader.GetComponent<BoxCollider>().enabled = true;
		}

		StartCoroutine("delayLightLoader");
	}

	IEnumerator delayLightLoader()
	{
		yield return new WaitForSeconds(0.5f);

		if(theLight != null)
		{
			theLight.SetActive(true);
		}
	}
}
