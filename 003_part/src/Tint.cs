using UnityEngine;

public class Tint : MonoBehaviour {
	
	public Color tint;
	
	// Use this for initialization
	void Start () {
		// Set once at start, so later changes to tint have no effect.
		renderer.material.SetColor ("_TintColor", tint);
	
	}
	

}
