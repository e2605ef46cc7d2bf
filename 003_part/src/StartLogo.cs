using UnityEngine;

public class StartLogo : MonoBehaviour {

	public float dir, speed, time = 3f;

	// Use this for initialization
	void Start () {
		// The first call at time 0 flips dir at once, so motion starts opposite to the inspector
		// sign.
		InvokeRepeating("ChangeDir",0,time);
	}
	
	// Update is called once per frame
	void Update () {
		transform.Translate(Vector3.up * dir * Time.deltaTime * speed);
	}

	void ChangeDir(){
		dir *= -1;
	}
}
