/*
 * Counts the bottles under this object. When the last one reports its destruction, it plays the
 * win sound, opens the front gate, updates the quest and objective 10, and sets Gustalach to
 * dialogue section 3 and starts him talking.
 */
using UnityEngine;

public class TheMoonshine : MonoBehaviour {

	private int moonshineBottlesleft;
	public GameObject Gustalach;
	public GameObject frontGate;
	
	void Start () {

		Gustalach = GameObject.Find("Gustalach");
		frontGate = GameObject.Find("GateFront");
		// Counts only the direct children present at Start. With three bottles, the third
		// MoonshineDestroyed call finishes the quest.
		moonshineBottlesleft = transform.GetChildCount();
		
	}
	
	void Update () {

	}
	
	public void MoonshineDestroyed() {
		moonshineBottlesleft--;
		
		if(moonshineBottlesleft <= 0) {
			GameObject man = GameObject.FindGameObjectWithTag("GameManager");
			man.GetComponent<QuestManager>().PlayWinSound();
			Gustalach.BroadcastMessage("SetXMLSection", 3);
			Debug.Log("All moonshine destroyed");
			
			frontGate.BroadcastMessage("OpenGate");
			
			GameObject quest = GameObject.FindGameObjectWithTag("GameManager");
			quest.GetComponent<QuestManager>().UpdateSapQuest();
			
			ObjectiveReader.SetObjective(10);
			
			Gustalach.BroadcastMessage("StartTalking");
			
			
			
		}
	}
	
	public void MoonshineReady() {
		
		for (int i=0; i < transform.GetChildCount(); i++) { 
        
		}
	}
	
}
