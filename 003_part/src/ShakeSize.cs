using UnityEngine;

/// <summary>
/// Pulses the y scale between its starting value and that value plus amount, one way every amount
/// seconds.
/// </summary>
public class ShakeSize : MonoBehaviour {
	
	public float amount;
	float yScale;
	
	// Use this for initialization
	void Start () 
	{
		yScale = transform.localScale.y;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Adds to the y scale read in Start, so other scripts changing y are overwritten every
		// frame.
		transform.localScale = new Vector3(transform.localScale.x, yScale + (Mathf.PingPong(Time.time, amount)), transform.localScale.z);
	}
}
