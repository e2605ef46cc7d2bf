/*
 * Lock that reacts when a specific key object is dropped on it. Trigger enter and exit track
 * whether the key is inside. Dropped then does one of two things. If the key is in, it broadcasts
 * MessageToSend to the configured targets, places a nearby crystal and can pan the camera. If the
 * key is out, it sends the after-remove message.
 */
using UnityEngine;
using System.Collections;

public class KeyHole : MonoBehaviour 
{

	public GameObject Lookat;
	public GameObject Key;
	
	public GameObject ThingToTrigger;
	public GameObject thingToTriggerAfterRemove;
	public GameObject[] thingsToTrigger;
	
	public GameObject crystal;
	public GameObject crystalParent;
	
	public	string MessageToSend;
	public string messageToSendAfterRemove;
	
	public	bool PanToTarget;
	public bool KeyInLock = false;
	
	public bool doSomethingAfterRemove = false;
	
	
	void OnTriggerEnter(Collider other) 
	{
		if(other.gameObject == Key)
			{
				KeyInLock = true;
			}
	} 
	
	void OnTriggerExit(Collider other) 
	{
		if (other.gameObject == Key)
		{
		KeyInLock = false;
		}
	} 
	
	void Dropped()
	{
		if(KeyInLock == true)
		{
			// Every element of thingsToTrigger must be set, because each one receives the message
			// directly.
			if(thingsToTrigger != null)
			{
				foreach (GameObject go in thingsToTrigger)
				{
					go.BroadcastMessage(MessageToSend);
				}
			}
			if(ThingToTrigger != null)
			{
				Debug.Log("Thing to trigger triggered");
				ThingToTrigger.BroadcastMessage (MessageToSend);
			}
			
			if(KeyInLock == true && crystal != null)
			{
				// Distance is measured in x and y only. A crystal within 3 units is moved one unit
				// above the lock, its parent is switched off, and the crystal is destroyed 0.8
				// seconds later.
				if (Vector2.Distance(transform.position, crystal.transform.position) < 3)
				{
					Vector3 worldPosition  = new Vector3(transform.position.x, transform.position.y +1, transform.position.z);
					crystal.transform.position = worldPosition;
					crystalParent.active = false;
					ObjectiveReader.SetObjective(21);
					StartCoroutine("ItemDestroy");
				}
				
			}
			
			if(PanToTarget == true)
			{
				StartCoroutine("PanDelay");
			}
		}
		
		else if (KeyInLock == false)
		{
			//something happens when the key is picked up 
			if(doSomethingAfterRemove == true)
			{
				// Used only when doSomethingAfterRemove is true, in which case both the target and
				// the message must be set.
				thingToTriggerAfterRemove.BroadcastMessage(messageToSendAfterRemove);

			}
		}
		
		else{
			//something wrong
			Debug.Log("somthing wrong");
		}
	}
		
	/// <summary>
	/// Waits 2.5 seconds, pans to Lookat, holds for 4.5 seconds, then returns to the hero, 7
	/// seconds in all.
	/// </summary>
	private IEnumerator PanDelay()
	{
		
		yield return new WaitForSeconds(2.5f);
		Camera.mainCamera.GetComponent<CameraCode>().StartPan(Lookat, false);
		
		yield return new WaitForSeconds(4.5f);
		Camera.mainCamera.GetComponent<CameraCode>().PanBackToHero();
	}
	
	private IEnumerator ItemDestroy()
	{
		yield return new WaitForSeconds(0.8f);
		Destroy(crystal.gameObject);
	}
	
}
