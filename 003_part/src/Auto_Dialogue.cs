/*
 * Drives the scripted king and druid conversations in the village scenes. When the hero enters the
 * trigger in a village_residential level, the hero is frozen, the camera pans to lookat and, two
 * seconds later, StartTalking is broadcast. The public AfterKingDialogue and AfterDruidDialogue,
 * when called, advance quest stages in the GameManager's QuestManager, set objectives and update
 * the NPCs. Awake replays the outcome of already completed stages when a scene loads.
 */
using UnityEngine;
using System.Collections;

public class Auto_Dialogue : MonoBehaviour {

	public GameObject enemyToTrigger;
	public GameObject lookat;
	public GameObject hero;
	
	public Transform LeftMove;
	public Transform RightMove;
	
	public GameObject druid;
	public GameObject LeftGuard;
	public GameObject RightGuard;
	public GameObject TalkScript;
	public GameObject NewScript;
	public GameObject cliff;
	public GameObject cliffConvo2;
	
	public Texture2D swordIcon;
	public Rect swordIconSize;
	
	GameObject GM;
	
	/// <summary>
	/// Clears every Inspector reference when the object is destroyed, including when DestroyDelay
	/// destroys it.
	/// </summary>
	void OnDestroy()
	{
		enemyToTrigger = null;
		lookat = null;
		hero = null;
		LeftMove = null;
		RightMove = null;
		druid = null;
		LeftGuard = null;
		RightGuard = null;
		TalkScript = null;
		NewScript = null;
		cliff = null;
		cliffConvo2 = null;
		swordIcon = null;
	}

	void Awake()
	{
		GM = GameObject.Find("GameManager");
		// If the king quest is already done when the residential level loads, the guards go back
		// to their moved positions and this trigger removes itself after one second, so the king
		// talk cannot restart.
		if (GM.GetComponent<QuestManager>().KingsQuest == QuestManager.QuestStages.Completed && Application.loadedLevelName == "village_residential_Beta")
		{
			Debug.Log("Spoke to King but not Druid");
			StartCoroutine("DestroyDelay");
			MoveGuards();
		}
		
		if (GM.GetComponent<QuestManager>().TalkToDruid == QuestManager.QuestStages.Completed && Application.loadedLevelName == "village_trainingGrounds_Beta")
		{
			hero.BroadcastMessage("equipSword");
			Debug.Log ("DRUID SPOKEN TO");
		}
	}
		
	void OnTriggerEnter(Collider other)
	{
		if(other.tag == "Hero" && Application.loadedLevelName.StartsWith("village_residential"))
		{
			StartCoroutine("KingDialogue");
		}
	}
	
	IEnumerator KingDialogue()
	{
		Hero.heroIsActive = false;
		Camera.mainCamera.GetComponent<CameraCode>().StartPan(lookat, false);
		yield return new WaitForSeconds(2.0f);
		BroadcastMessage("StartTalking");
	}
	
	public void AfterKingDialogue()
	{
		
		IsPaused.isPaused = false;
		Hero.heroIsActive = true;
		Camera.mainCamera.GetComponent<CameraCode>().PanBackToHero();
		// Turning off the collider stops OnTriggerEnter from starting the king talk again.
		GetComponent<BoxCollider>().enabled = false;
		
		MoveGuards();
		GM.GetComponent<QuestManager>().UpdateKingsQuest();
		ObjectiveReader.SetObjective(3);
	}
	
	public void AfterDruidDialogue()
	{ 
		hero.BroadcastMessage("equipSword");
		
		hero.BroadcastMessage("SetItemImage", swordIcon);
		hero.BroadcastMessage("SetItemPos", swordIconSize);
		hero.BroadcastMessage("StartAnim");
		
		ObjectiveReader.SetObjective(4);
		
		druid.BroadcastMessage("advanceXMLSection");
		cliff.BroadcastMessage("advanceXMLSection");
		
		GM.GetComponent<QuestManager>().UpdateTalkToDruid();
	}
	
	void MoveGuards()
	{
		// The guards are teleported to the LeftMove and RightMove markers, and then their dialogue
		// moves on to its next XML section.
		LeftGuard.transform.position = new Vector3(LeftMove.transform.position.x,LeftMove.transform.position.y,LeftMove.transform.position.z);
		RightGuard.transform.position = new Vector3(RightMove.transform.position.x,RightMove.transform.position.y,RightMove.transform.position.z);
		
		LeftGuard.BroadcastMessage("advanceXMLSection");
		RightGuard.BroadcastMessage("advanceXMLSection");
		IsPaused.isPaused = false;
	}
		
	IEnumerator DestroyDelay(){
		yield return new WaitForSeconds(1f);
		Destroy(gameObject);
	}

}
