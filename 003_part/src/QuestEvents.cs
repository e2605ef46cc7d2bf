/*
 * Holds scene quest hooks: dialogue section changes for two characters with matching QuestManager
 * updates, and a trap event. EnableTrap arms the trap. KuTrapEvent springs it on the hero, spawns
 * an item, pans the camera and sets objective 12, and TrapBreak reverses the trap animations and
 * sets objective 13.
 */
using UnityEngine;
using System.Collections;

public class QuestEvents : MonoBehaviour {

	public GameObject SpawnedItem;
	public GameObject Campfire;
	const string SNAILCAMP1 = "wasteland_snailCamp1";
	const string SNAILCAMP2 = "wasteland_snailCamp2";
	const string RESIDENTIAL = "village_residential";
	
	public GameObject charlene;
	public GameObject gustalach;
	public GameObject trap1;
	public GameObject trap2;
	public GameObject trap3;
	public GameObject trap4;
	public GameObject failSafe;
	
	public AudioClip trapOpen;
	public AudioClip trapClose;
	
	public GameObject lookat;
	
	public GameObject poocheen;
	
	private PackedSprite trap1PS;
	private PackedSprite trap2PS;
	private PackedSprite trap3PS;
	private PackedSprite trap4PS;
	
	private bool canTrap;
	
	private GameObject placeForMoonshine;
	
	void Awake()
	{
		// The four trap sprites are cached only in scenes whose name starts with this prefix;
		// KuTrapEvent and TrapBreak animate them.
		if (Application.loadedLevelName.StartsWith(SNAILCAMP2))
		{			
			trap1PS = (PackedSprite)trap1.GetComponent("PackedSprite"); 
			trap2PS = (PackedSprite)trap2.GetComponent("PackedSprite"); 
			trap3PS = (PackedSprite)trap3.GetComponent("PackedSprite"); 
			trap4PS = (PackedSprite)trap4.GetComponent("PackedSprite"); 
		}
		
	}
	
	void Start () 
	{
	}
	
	void KuTrapEvent()
	{
		if (canTrap){
			Debug.Log ("Trapped");
			audio.PlayOneShot(trapOpen);
			
			(GetComponent(typeof(Collider)) as Collider).isTrigger = true;
			GameObject hero = GameObject.FindGameObjectWithTag("Hero");
			// The item and its children are moved to the hero and switched on.
			SpawnedItem.transform.position = hero.transform.position;
			for (int i = 0; i < SpawnedItem.transform.GetChildCount(); i++)
			{
				SpawnedItem.transform.GetChild(i).gameObject.active = true;
			}
			SpawnedItem.active = true;
			StartCoroutine("panDelay");
			
			trap1PS.DoAnim("Trap");
			trap2PS.DoAnim("Trap");
			trap3PS.DoAnim("Trap");
			trap4PS.DoAnim("Trap");
			
			failSafe.active = true;
			
			gustalach.tag = "Untagged";
			// Dialogue section 2 is set before StartTalking, so the character speaks from it.
			gustalach.BroadcastMessage("SetXMLSection", 2);
			gustalach.BroadcastMessage("StartTalking");
			
			Debug.Log("Hero trapped");
			hero.GetComponent<Hero>().currentAction = Hero.Action.Idle;
			
			ObjectiveReader.SetObjective(12);
			// Clearing the flag makes the trap fire once per EnableTrap call.
			canTrap = false;
		}
	}
	
	 public void CharQuestGiven()
	{
		charlene.BroadcastMessage("SetXMLSection", 1);
		// Each call advances CharsQuest one stage, so from NotStarted, giving the quest yields
		// InProgress and completing it yields Completed with the win sound.
		GameObject.FindGameObjectWithTag("GameManager").GetComponent<QuestManager>().UpdateChar();
	}
	
	public void CharQuestComplete()
	{
		charlene.BroadcastMessage("SetXMLSection", 2);
		GameObject.FindGameObjectWithTag("GameManager").GetComponent<QuestManager>().UpdateChar();
	}
	
	public void EnableTrap()
	{
		canTrap = true;
		gustalach.BroadcastMessage("SetXMLSection", 1);
	}
	
	public void TrapBreak()
	{
		trap1PS.PlayAnimInReverse("Trap");
		trap2PS.PlayAnimInReverse("Trap");
		trap3PS.PlayAnimInReverse("Trap");
		trap4PS.PlayAnimInReverse("Trap");
		
		ObjectiveReader.SetObjective(13);
		
		audio.PlayOneShot(trapClose);
	}
	
	private IEnumerator panDelay()
	{
		yield return new WaitForSeconds(1.0f);
		Camera.mainCamera.GetComponent<CameraCode>().StartPan(lookat.gameObject, false);
		Hero.heroIsActive = true;
	}
}
