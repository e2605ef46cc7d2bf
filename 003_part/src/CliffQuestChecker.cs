/*
 * Restores the cliff training area on scene load from the Cliff quest stage held by the
 * GameManager's QuestManager. Each finished stage keeps the training dummy dead and points
 * dialogue at a later XML section. The last stage also sets out the finished race: finish lines
 * shown, guards moved, the cliff moved to its marker and a collider turned off.
 */
using UnityEngine;

/// <summary>
/// Cliff quest checker.
/// </summary>

public class CliffQuestChecker : MonoBehaviour {
	private GameObject GM;
	public GameObject cliff;
	public GameObject cliffSprite;
	public GameObject cliffMoveHere;
	public GameObject trainingDummy;
	public GameObject finish1;
	public GameObject finish2;
	public GameObject guardA;
	public GameObject guardB;
	public GameObject colliderToMove;
	
	private void Awake() {
		GM = GameObject.Find("GameManager");
		// The stages exclude each other, so at most one branch runs.
		if(GM.GetComponent<QuestManager>().Cliff == QuestManager.QuestStages.InProgress) {
			Debug.Log("First round of training complete");
			trainingDummy.GetComponent<EnemyDamage_TrainingDummy>().stayDead = true;
			BroadcastMessage("SetXMLSection", 3);
		}
		if(GM.GetComponent<QuestManager>().Cliff == QuestManager.QuestStages.Completed) {
			Debug.Log("Second round of training complete");
			trainingDummy.GetComponent<EnemyDamage_TrainingDummy>().stayDead = true;
			BroadcastMessage("SetXMLSection", 5);
		}
		if(GM.GetComponent<QuestManager>().Cliff == QuestManager.QuestStages.CompletedMore) {
			Debug.Log("Third round of training complete");
			trainingDummy.GetComponent<EnemyDamage_TrainingDummy>().stayDead = true;
			finish1.active = true;
			finish2.active = true;
			guardA.BroadcastMessage("SetXMLSection", 2);
			guardB.BroadcastMessage("SetXMLSection", 3);
			// These offsets and the finish lines repeat what RollingPractice.FinishRace does, so a
			// reloaded scene matches the one left after the race.
			guardA.transform.Translate(new Vector3(-1f,2f,0));
			guardB.transform.Translate(new Vector3(0,-2f,0));
			cliff.transform.position = new Vector3(cliffMoveHere.transform.position.x, cliffMoveHere.transform.position.y, cliffMoveHere.transform.position.z);
			if(colliderToMove != null) {
				colliderToMove.collider.enabled = false;
			}
		}
	}
	
	
	
}
