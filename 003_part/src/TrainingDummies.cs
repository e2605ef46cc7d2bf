/*
 * Drives the four-dummy training stage. Start caches the child dummies, and ActivateDummies tags
 * them as enemies. Each hit recounts the dead dummies; when four are down, the dummies are locked
 * dead, their colliders are turned off, the cliff quest advances and objective 6 is set.
 * DummiesReset stands them up again, and MultiToolTip cycles a tooltip across the first four.
 */
using UnityEngine;
using System.Collections;

public class TrainingDummies : MonoBehaviour {
	private GameObject[] trainingDummies;
	public int trainingDummiesHit;
	
	public GameObject cliff;
	private GameObject GM;
	
	void Start () {
		trainingDummies = new GameObject[transform.GetChildCount()];
		trainingDummiesHit = 0;
		
		// Both this array and the later loops use the child count, so the children must not change
		// after Start.
		for(int i = 0; i < transform.GetChildCount(); i++) {
			trainingDummies[i] = transform.GetChild(i).gameObject;
		}
	}
	
	private void Awake() {
		GM = GameObject.Find("GameManager");
	}
	
	public void ActivateDummies() {
		for(int i = 0; i < transform.GetChildCount(); i++) {
			trainingDummies[i].transform.GetChild(0).tag = "Enemy";
		}
		cliff.BroadcastMessage("SetXMLSection", 4);
	}
	
	public void TrainingDummyHit() {
		//update four element conditions
		trainingDummiesHit = 0;
		for(int i = 0; i < transform.GetChildCount(); i++) {
			if(trainingDummies[i].transform.GetComponentInChildren<EnemyDamage_TrainingDummy>().isDead) {
				trainingDummiesHit++;
			}
		}
		
		// With four children, two dead gives 2 and nothing happens; the fourth death reaches 4 and
		// finishes the stage.
		if(trainingDummiesHit >= 4) {
			cliff.BroadcastMessage("SetXMLSection", 5);
			for(int i = 0; i < transform.GetChildCount(); i++) {
				trainingDummies[i].transform.GetComponentInChildren<EnemyDamage_TrainingDummy>().stayDead = true;
				trainingDummies[i].transform.GetComponentInChildren<SphereCollider>().enabled = false;
			}

			GM.GetComponent<QuestManager>().UpdateCliff();
			ObjectiveReader.SetObjective(6);
			//advance cliff quest objective
		}
	}
	
	public void DummiesReset() {
		for(int i = 0; i < transform.GetChildCount(); i++) {
			trainingDummies[i].transform.GetChild(0).GetChild(0).GetComponent<PackedSprite>().PlayAnim("Standing");
			trainingDummies[i].transform.GetComponentInChildren<EnemyDamage_TrainingDummy>().isDead = false;
			Debug.Log("GO back up");
		}
	}
	
	/// <summary>
	/// Shows the tooltip on dummies 0, 1, 2 and 3 in turn for 0.83 s each, then starts itself
	/// again, giving a cycle of about 3.3 s; it needs at least four children.
	/// </summary>
	public IEnumerator MultiToolTip() {
		trainingDummies[0].BroadcastMessage("TurnOnTooltip");
		trainingDummies[1].BroadcastMessage("TurnOffTooltip");
		trainingDummies[2].BroadcastMessage("TurnOffTooltip");
		trainingDummies[3].BroadcastMessage("TurnOffTooltip");
		
		yield return new WaitForSeconds(0.83f);
		trainingDummies[0].BroadcastMessage("TurnOffTooltip");
		trainingDummies[1].BroadcastMessage("TurnOnTooltip");
		trainingDummies[2].BroadcastMessage("TurnOffTooltip");
		trainingDummies[3].BroadcastMessage("TurnOffTooltip");
		
		yield return new WaitForSeconds(0.83f);
		trainingDummies[0].BroadcastMessage("TurnOffTooltip");
		trainingDummies[1].BroadcastMessage("TurnOffTooltip");
		trainingDummies[2].BroadcastMessage("TurnOnTooltip");
		trainingDummies[3].BroadcastMessage("TurnOffTooltip");
		
		yield return new WaitForSeconds(0.83f);
		trainingDummies[0].BroadcastMessage("TurnOffTooltip");
		trainingDummies[1].BroadcastMessage("TurnOffTooltip");
		trainingDummies[2].BroadcastMessage("TurnOffTooltip");
		trainingDummies[3].BroadcastMessage("TurnOnTooltip");
		yield return new WaitForSeconds(0.83f);
		StartCoroutine("MultiToolTip");
	}
	
	public void StartToolTips() {
		StartCoroutine("MultiToolTip");
	}
}
