/*
 * Drives Eva's crop dialogue and the crop sprites. EnableCropQuest accepts the quest by advancing
 * the dialogue, turning on the sprite colliders and updating the quest, and CropsPulled finishes
 * it.
 */
using UnityEngine;

public class CropQuestManager : MonoBehaviour 
{
	public GameObject npcEva;

	private int cropPatchedPulled;
	
	//list of the sprites to endable collisions
	public GameObject[] crops;
	public GameObject[] cropSprites;
	
	public void CropsPulled ()
	{
		cropPatchedPulled++;
		// Only the first CropsPulled call acts, so repeated broadcasts don't advance the quest
		// again.
		if(cropPatchedPulled == 1)
		{
			GameObject.FindGameObjectWithTag("GameManager").GetComponent<QuestManager>().UpdateCropQuest();
			npcEva.BroadcastMessage("advanceXMLSection");
			Debug.Log("Crop Quest Finished");
		}
	}
	
	public void EnableCropQuest()
	{
		npcEva.BroadcastMessage("advanceXMLSection");
		ActivateQuest();
		GameObject.FindGameObjectWithTag("GameManager").GetComponent<QuestManager>().UpdateCropQuest();
	}

	public void ActivateQuest()
	{
		Debug.Log("Activate Crop Quest");
		//after accepted
		foreach(GameObject cSprite in cropSprites)
		{
			cSprite.GetComponent<BoxCollider>().enabled = true;
		}
	}
	
}
