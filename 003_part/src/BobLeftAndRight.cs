using UnityEngine;

public class BobLeftAndRight : MonoBehaviour {

	public float force;
	public float BobAmount = 1;

	void Start () {
	
	
	}
	
	void OnEnable() {
		

	}
	
	// Update is called once per frame
	void Update () {
	
			// The force goes back and forth between 0 and BobAmount, two full sweeps per second
			// when BobAmount is 1.
			force = Mathf.PingPong(Time.time * 4, BobAmount);	
		
	}
}
