/*
 * Counts crops pulled from this patch. The fifth call to CheckCrops broadcasts CropsPulled to the
 * parent object and advances the crop quest, and later calls do nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class CropQuest : MonoBehaviour 
{
public List<GameObject> keyholes;

public int numCropsPulled;
private bool allCroppedsPulled;

private GameObject GM;

void Awake ()
{
	GM = GameObject.Find("GameManager");
}

void Start()
{
	// Needs at least five children; the first five are appended to keyholes.
	for(int i = 0; i < 5; i++)
	{
		keyholes.Add(transform.GetChild(i).gameObject);
	}
}

// Called on Crop
public void CheckCrops ()
{
	if(!allCroppedsPulled)
	{
		if(numCropsPulled < 5)
		{
			numCropsPulled++;
			Debug.Log("Crop pulled");
		
			if(numCropsPulled >= 5)
				{
				Debug.Log("All Crops pulled");
				// Update the quest in the quest manager
				transform.parent.gameObject.BroadcastMessage ("CropsPulled");
				allCroppedsPulled = true;

				GameObject.FindGameObjectWithTag("GameManager").GetComponent<QuestManager>().UpdateCropQuest();
				}
		}
	}
}

}
