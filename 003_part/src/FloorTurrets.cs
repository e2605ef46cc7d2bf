/*
 * Counts its child turrets at start and counts down once for each TurretDead call. When none
 * remain, it plays the quest win sound if a GameManager exists and broadcasts functionToCall to
 * thingToTrigger.
 */
using UnityEngine;

public class FloorTurrets : MonoBehaviour {
	
	GameObject[] turrets;
	int turretCount;
	int turretsLeft;
	public GameObject thingToTrigger;
	public string functionToCall;
	
	// Use this for initialization
	void Start () 
	{
		ObjectiveReader.SetObjective(21);
		turretCount = transform.childCount;
		turretsLeft = turretCount;
	}
	public void TurretDead()
	{
		turretsLeft--;
		if(turretsLeft < 1)
		{
			if(GameObject.FindGameObjectWithTag("GameManager") != null)
				GameObject.FindGameObjectWithTag("GameManager").GetComponent<QuestManager>().PlayWinSound();
			thingToTrigger.BroadcastMessage(functionToCall);
		}
	}
}
