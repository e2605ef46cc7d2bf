/*
 * Tracks three locks (1 owl, 2 elk, 3 fish) through openLock and closeLock messages; other numbers
 * are ignored. Only openLock checks the solution. When all three are set, Open plays the win
 * sound, shakes the camera, lights the glows, disables the three sphere colliders and, after 3
 * seconds, sends OpenSesame to doorToOpen. puzzleCompleted limits that broadcast to once.
 */
using UnityEngine;
using System.Collections;

public class CavePuzzleManager : MonoBehaviour {

	public GameObject doorToOpen;
	public bool owl;
	public bool elk;
	public bool fish;
	public GameObject fishGlow, owlGlow, elkGlow;
	public GameObject fishCollider, owlCollider, elkCollider;
	public GameObject pedestal1Glow, pedestal2Glow, pedestal3Glow;
	private bool puzzleCompleted =false;
	void Awake()
	{
		ObjectiveReader.SetObjective(16);
	}
	void openLock(int openedLock){
		switch(openedLock){
		
		case 1:
			owl = true;
			break;
			
		case 2:
			elk = true;
			break;
			
		case 3:
			fish = true;
			break;
		}
		
		CheckSolution();
		
	}
	
	void closeLock(int closedLock)
	{
		switch(closedLock){
		
		case 1:
			owl = false;
			break;
			
		case 2:
			elk = false;
			break;
			
		case 3:
			fish = false;
			break;
		}
	}
	
	void CheckSolution()
	{
		if(owl && elk && fish)
		Open();
	}
	
	void Open()
	{
		GameObject.FindGameObjectWithTag("GameManager").GetComponent<QuestManager>().PlayWinSound();
		Camera.mainCamera.BroadcastMessage("Shake", .5f);
		fishGlow.SetActive(true);
		elkGlow.SetActive(true);
		owlGlow.SetActive(true);
		pedestal1Glow.SetActive(true);
		pedestal2Glow.SetActive(true);
		pedestal3Glow.SetActive(true);
		fishCollider.GetComponent<SphereCollider>().enabled = false;
		owlCollider.GetComponent<SphereCollider>().enabled = false;
		elkCollider.GetComponent<SphereCollider>().enabled = false;
		StartCoroutine("DoorSequence");
	}
	
	IEnumerator DoorSequence()
	{
		yield return new WaitForSeconds(3);
		if(!puzzleCompleted)
		{
		doorToOpen.BroadcastMessage("OpenSesame");
		puzzleCompleted = true;
		}

	}
}
