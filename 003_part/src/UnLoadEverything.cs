using UnityEngine;

/// <summary>
/// Behaviour has no effect as written.
/// </summary>
public class UnLoadEverything : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
}
