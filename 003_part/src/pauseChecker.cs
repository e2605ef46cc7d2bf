using UnityEngine;

public class pauseChecker : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Writes one log line every frame while enabled.
		Debug.Log("PauseChecker = " + IsPaused.isPaused);
	}
}
