/*
 * Jitters this object by shakeAmount on both x and y every frame, and snaps it back to its start
 * once it drifts more than 3 × shakeAmount away.
 */
using UnityEngine;

public class Shake : MonoBehaviour {

	private Vector3 originalPos;
	public float shakeAmount;

	// Use this for initialization
	void Start () {
		originalPos = transform.position;
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 pos = transform.position;

		// Integer Random.Range excludes the maximum, so the result is 0 or 1.
		int rx = Random.Range(0,2);
		int ry = Random.Range(0,2);

		if(rx == 0) pos.x -= shakeAmount;
		else if(rx == 1) pos.x += shakeAmount;
		if(ry == 0) pos.y -= shakeAmount;
		else if(ry == 1) pos.y += shakeAmount;

		transform.position = pos;
		if(Vector3.Distance(originalPos, transform.position) > shakeAmount*3) transform.position = originalPos;
	}
}
