using UnityEngine;

public class LeafOverlay : MonoBehaviour {
	public float BobAmount = 1.0F;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// This is called every frame; the same looping move is asked for each time and iTween keeps the one that runs.
		iTween.MoveBy(gameObject, iTween.Hash("x",2, "time",4, "looptype", iTween.LoopType.pingPong, "easeType",iTween.EaseType.easeOutSine));
	}
}
