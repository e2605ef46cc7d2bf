/*
 * Puzzle spot whose role is picked by whatIAm. A tree spot, on TakeDamage, plays its sound and
 * drops the owl for 0.65 s, then makes the owl movable and deactivates itself. A fish spot, when a
 * "Ball" collider enters, slides the fish 3 units and makes it movable. Every spot tracks whether
 * Key is inside its trigger. On the Dropped message, a spot snaps a nearby animal onto itself and
 * sends openLock or closeLock with LockNumber up the hierarchy.
 */
using UnityEngine;
using System.Collections;

public class CaveEntrancePuzzleLogic : MonoBehaviour {
	
	public GameObject Lookat;
	public GameObject Key;
	public GameObject owl;
	public GameObject fish;
	public GameObject elk;
	public GameObject tree;
	public GameObject fishHit;
	public GameObject fishManager;
	public GameObject ThingToTrigger;
	public enum ThingsICanBe{fish,tree,nothing};
	public GameObject[] thingsToTrigger;
	public string MessageToSend;
	public bool PanToTarget;
	public bool KeyInLock;
	bool owlActive;
	public int LockNumber;
	public ThingsICanBe whatIAm;
	private float fallSpeed = 12f;
	
	void Start () {
	}

	
	void Update () {

		if(owlActive){
			// The owl falls at 12 units per second while owlActive is set, about 7.8 units over
			// OwlFalling's 0.65 s wait.
			float moveDown = fallSpeed * Time.deltaTime;
			owl.transform.Translate(Vector3.down*moveDown);
		}
	}
	
	void OnTriggerEnter (Collider other) {
		Debug.Log("entered");
		if(other.gameObject == Key)
		{
			KeyInLock = true;
		}
		
		if(other.tag == "Ball")
		{
			if(whatIAm == ThingsICanBe.fish)
			{
				fish.tag = "Movable";
				iTween.MoveBy(fish, new Vector3(3, 0, 0), 1f);
				Destroy(fishManager.gameObject);
				fish.SetActive(true);
			}
		}
	}
	
	void OnTriggerExit (Collider other) {
		if(other.gameObject == Key)
		{
			KeyInLock = false;
			
		}

	}
	
	void Dropped()
	{
		
		// The animal positions are flattened to z 0, but this spot's position keeps its z, so its
		// depth counts toward the 1.5 threshold.
		Vector3 owlPosition = new Vector3(owl.transform.position.x, owl.transform.position.y, 0);
		Vector3 elkPosition = new Vector3(elk.transform.position.x, elk.transform.position.y, 0);
		Vector3 fishPosition = new Vector3(fish.transform.position.x, fish.transform.position.y, 0);
		
				
		// Only the first match in the order owl, elk, fish is snapped.
		if(Vector3.Distance(owlPosition, transform.position) < 1.5f)
		{
			owl.transform.position = transform.position;
			audio.Play();

		}
		else if(Vector3.Distance(elkPosition, transform.position) < 1.5f)
		{
			elk.transform.position = transform.position;
			audio.Play();

		}
		else if(Vector3.Distance(fishPosition, transform.position) < 1.5f)
		{
			fish.transform.position = transform.position;
			audio.Play();
			
		}
		
		// The message follows KeyInLock, which the trigger enter and exit events keep current.
		if(KeyInLock)
		{
			SendMessageUpwards("openLock", LockNumber);
		}
		else if(!KeyInLock)
		{
			SendMessageUpwards("closeLock", LockNumber);
		}
		else
		{
			
		}
	}
	
	public void TakeDamage()
	{
		if(whatIAm == ThingsICanBe.tree)
		{
			audio.Play();
			StartCoroutine("OwlFalling");
			owlActive = true;

		}
	}



	
	IEnumerator OwlFalling()
	{
		yield return new WaitForSeconds(.65f);
		
		owlActive = false;
		owl.tag = "Movable";
		// Deactivating this spot's GameObject also stops its Update.
		owl.collider.enabled = true;
		gameObject.SetActive(false);;
	}
}
