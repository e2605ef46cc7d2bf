/*
 * Gear slot on a mechanical bull that reacts to the gear object being dropped. Trigger events
 * track whether the gear is inside. On Dropped there are three cases. A gear already inside fires
 * the trigger and lift messages. A gear outside but within 2 units is snapped into place, parented
 * to the bull and set rotating, with sound, dialogue, steam and lift messages. Any other drop
 * counts as removal, which lowers the lift and turns the steam back on.
 */
using UnityEngine;
using System.Collections;

public class KeyHoleBull : MonoBehaviour 
{

	
	public GameObject Key;
	public GameObject ThingToTrigger;
	
	public	string MessageToSend;
	
	public	bool PanToTarget;
	
	bool KeyInLock = false;
	
	public GameObject mechSprite;
	PackedSprite Mech;
	
	public GameObject Mechanic;
	
	public GameObject liftObject;
	public string liftFunction;
	
	public GameObject[] steamObject;
	public string steamFunction;
	
	public GameObject[] steam;
	
	public GameObject bullObject;
	
	public GameObject theHero;
	
	void Awake()
	{
		// mechSprite must be assigned before Awake, because the placing branch plays its cached
		// sprite.
		Mech = mechSprite.GetComponent<PackedSprite>();
	}
	
	void OnTriggerEnter(Collider other) {
	
 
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
			print("Gear Found");
			
			ThingToTrigger.BroadcastMessage (MessageToSend);
			
			if(liftObject != null)
			{
				//Lift Function = true
				liftObject.BroadcastMessage(liftFunction,true);
			}
			
		}
		else if (Vector2.Distance(transform.position, Key.transform.position) < 2)
		{
			// Snapping case: a gear dropped 1.5 units from the slot, but outside its trigger,
			// lands here. Its box collider is turned off and it moves to the slot's exact
			// position.
			Vector3 gearPos = new Vector3 (transform.position.x,transform.position.y,transform.position.z);
			Key.GetComponent<BoxCollider>().enabled = false;
			Key.transform.position = gearPos;
			Key.transform.parent = bullObject.transform;
			Key.GetComponentInChildren<BullGear>().rotate = true;
			
			// Play mech gear whizz
			Mech.PlayAnim("Idle");
			GameObject.FindGameObjectWithTag("GameManager").GetComponent<QuestManager>().PlayWinSound();
			
			StartCoroutine("CameraPanDelay");
			
			
			// The mechanic's section is set to 2 before StartTalking, so the conversation starts
			// from that section.
			Mechanic.BroadcastMessage("SetXMLSection", 2);
			Mechanic.BroadcastMessage("StartTalking");
			
			foreach (GameObject go in steamObject)
				{
					go.BroadcastMessage(steamFunction);
				}

			if(liftObject != null)
			{
				//Lift Function = true
				liftObject.BroadcastMessage(liftFunction,true);
				// The bull is told it is fixed only when a lift object is configured.
				bullObject.BroadcastMessage("BullFixed",true);
			}
		}
		else if (KeyInLock == false)
		{
			Debug.Log ("Gear Removed");
			GearRemoved();
		}
		
		else{
			//something wrong
			Debug.Log("somthing wrong");
		}
	}
	
	/// <summary>
	/// liftObject and bullObject must be set here, because both are used without null checks.
	/// </summary>
	private void GearRemoved()
	{
		//Lift Function = false
		liftObject.BroadcastMessage(liftFunction,false);
		bullObject.BroadcastMessage("BullFixed",false);
		foreach (GameObject go in steam)
		{
			go.BroadcastMessage("SteamOn",true);
		}
	}
	
	private void GearPlaced()
	{
		
	}
	
	private IEnumerator CameraPanDelay()
	{
		yield return new WaitForSeconds(1.5f);
		// Returns the camera to the hero 1.5 seconds after the gear is placed.
		Camera.mainCamera.GetComponent<CameraCode>().PanBackToHero();
	}
	
}
