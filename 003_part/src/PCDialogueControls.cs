using UnityEngine;

/// <summary>
/// Stores the dialogue XML asset reference; it has no behaviour of its own.
/// </summary>
public class PCDialogueControls : MonoBehaviour {

	public TextAsset XMLFile;


	// Use this for initialization
	void Start () {
	
	}
	

}
