/*
 * Tracks which child pillars are active by summing their numbers. When the sum reaches 10, it
 * marks the old-gate quest done and plays a camera sequence that opens the gate. If the quest was
 * already completed, Awake opens the gate at once.
 */
using UnityEngine;
using System.Collections;

public class PillarHolder : MonoBehaviour {
	
	private Pillar[] pillars;
	
	public int pillarsHit;
	
	public GameObject Gate;
	
	private GameObject GM;
	
	// Use this for initialization
	void Awake () 
	{
		GM = GameObject.Find("GameManager");
		
		if (GM.GetComponent<QuestManager>().OldGate == QuestManager.QuestStages.Completed)
		{
			Gate.transform.GetComponent<PackedSprite>().PlayAnim("Open");
			Gate.collider.enabled = false;
		}
	}
	void Start () 
	{
		// Every child must carry a Pillar, and children are numbered 1, 2, 3 and so on in
		// hierarchy order.
		pillars = new Pillar[transform.GetChildCount()];
		
		pillarsHit = 0;
		
		for (int i = 0; i < transform.GetChildCount(); i++)
		{	
			pillars[i] = transform.GetChild(i).GetComponent<Pillar>();
			
			pillars[i].pillarNumber = i+1;
		}
	}
	
	public void PillarHit(int pillarNumber)
	{
		pillarsHit += pillarNumber;
		// For example, pillars numbered 1 to 4 all active at once give 1+2+3+4 = 10.
		if (pillarsHit == 10)
		{
			GM.GetComponent<QuestManager>().UpdateOldGate();
			
			StartCoroutine("PanToGate");
		}
	}
	
	public void PillarDeactivated(int pillarNumber)
	{
		pillarsHit -= pillarNumber;
	}
	
	IEnumerator PanToGate()
	{
		BroadcastMessage("PuzzleComplete");
		
		yield return new WaitForSeconds(1.5f);
		
		Camera.mainCamera.GetComponent<CameraCode>().StartPan(Gate, false);
		
		yield return new WaitForSeconds(3.5f);
		
		Gate.transform.GetComponent<PackedSprite>().PlayAnim("Open");
		
		Gate.audio.Play();
		
		Gate.collider.enabled = false;
		
		yield return new WaitForSeconds(2.0f);
		
		Camera.mainCamera.GetComponent<CameraCode>().PanBackToHero();
		
		ObjectiveReader.SetObjective(8);
	}
}
