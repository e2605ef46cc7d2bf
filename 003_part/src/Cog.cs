using UnityEngine;

public class Cog : MonoBehaviour {
	public int direction = 1;
	public float speed = 1f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Speed is in degrees per second about Z. A negative direction spins the other way.
		transform.Rotate(Vector3.forward * Time.deltaTime * direction * speed);
	}
}
