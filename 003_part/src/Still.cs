/*
 * Spawns a moonshine bottle as a child of the still, two units below it: one unit from the spawn
 * position and one more from the Translate.
 */
using UnityEngine;

public class Still : MonoBehaviour {
	public GameObject moonshine;
	private GameObject placeForMoonshine;
	
	public void CreatePoteen () {
		GameObject bottle = (GameObject)Instantiate(moonshine, new Vector3(transform.position.x, transform.position.y - 1, transform.position.z), Quaternion.identity);
		bottle.transform.Translate(-Vector3.up);
		bottle.transform.parent = transform;
	}

}
