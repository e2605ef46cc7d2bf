using UnityEngine;

public class ObjectiveSetter : MonoBehaviour {
	public string objectiveToSet;
	// Use this for initialization
	void Awake () {
		// Every instance advances the shared objective once, on Awake.
		ObjectiveReader.NextObjective();
	}
}
