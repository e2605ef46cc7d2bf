/*
 * Handles hits on a single training dummy held as child 0. The dummy stays dead, and outside the
 * group of four it also sets objective 5 and cliff dialogue section 3 and turns off its collider.
 */
using UnityEngine;

public class HitTrainingDummy : MonoBehaviour {
	
	public GameObject cliff;
	public bool isTooltip;
	public bool partOfFour;
	private GameObject GM;
	
	private void Awake() {
		GM = GameObject.Find("GameManager");
		
	}
	
	public void TrainingDummyHit() {
		transform.GetChild(0).transform.GetComponent<EnemyDamage_TrainingDummy>().stayDead = true;
		if(!partOfFour) {
			ObjectiveReader.SetObjective(5);
			cliff.BroadcastMessage("SetXMLSection", 3);
			transform.GetChild(0).GetComponent<SphereCollider>().enabled = false;
		}
		GM.GetComponent<QuestManager>().UpdateCliff();
		//advance on cliff's quest
		
	}
	
	public void ActivateDummy() {
		transform.GetChild(0).tag = "Enemy";
		cliff.BroadcastMessage("SetXMLSection", 2);
	}
}
