/*
 * Prepares the crop area from the crop quest stage on the GameManager's QuestManager, which must
 * exist when Awake runs. In progress advances Eva's dialogue and enables the crop sprite
 * colliders; completed sets her to section 2 and destroys the patch.
 */
using UnityEngine;

public class CropChecker : MonoBehaviour 
{
	GameObject GM;
	
	public GameObject npcEva;
	public GameObject cropPatch;
	public GameObject[] cropSprites;
	
	void Awake ()
	{
		GM = GameObject.Find ("GameManager");

		if(GM.GetComponent<QuestManager>().CropQuest == QuestManager.QuestStages.InProgress)
		{
			Debug.Log("Crop in Progress");
			npcEva.BroadcastMessage("advanceXMLSection");

			// Enable Crop sprites on quest in progress
			foreach(GameObject c in cropSprites)
			{
				c.GetComponent<BoxCollider>().enabled = true;
			}
		}
		if(GM.GetComponent<QuestManager>().CropQuest == QuestManager.QuestStages.Completed)
		{
			Debug.Log("WATERMELONS GONE");
			npcEva.BroadcastMessage("SetXMLSection",2);
		
			// Destroy Patch when quests are completed
			Destroy(cropPatch.gameObject);
		}
	}
	
}
