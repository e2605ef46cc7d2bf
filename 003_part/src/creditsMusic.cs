using UnityEngine;

/// <summary>
/// Has no behaviour; it only marks the object it is attached to.
/// </summary>
public class creditsMusic : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}
}
