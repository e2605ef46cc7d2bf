using UnityEngine;

public class Kucage : MonoBehaviour {

	public Vector3 target;

	// Update is called once per frame
	void Update () {
		// Moves at most 0.5 units per second and stops exactly on the target.
		transform.position = Vector3.MoveTowards(transform.position, target, 0.5f * Time.deltaTime);
	}
}
