using UnityEngine;

public class BullGear : MonoBehaviour {
	private float speed;
	
	public bool rotate;
	// Use this for initialization
	void Start () {
		speed = 10;
	}
	
	// Update is called once per frame
	void Update () {
		// Speed is in degrees per second around the z axis.
		if (rotate)
			transform.Rotate(Vector3.forward * Time.deltaTime * speed);
	}
}
