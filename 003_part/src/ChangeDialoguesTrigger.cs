/*
 * Only in the wasteland_snailCamp_Beta level: hides GustSnailCamp2 on Awake and shows it again
 * when the OpenSnailGate message arrives.
 */
using UnityEngine;

public class ChangeDialoguesTrigger : MonoBehaviour {

	public GameObject GustSnailCamp2;

	// Use this for initialization
	void Awake () {
	
		if (Application.loadedLevelName == "wasteland_snailCamp_Beta")
		{
			GustSnailCamp2.SetActive (false);
		}	
	}

	void OpenSnailGate () {


		if (Application.loadedLevelName == "wasteland_snailCamp_Beta"){
			GustSnailCamp2.SetActive (true);

	}


	}
}
