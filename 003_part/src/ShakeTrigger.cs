/*
 * When an object tagged Hero enters the trigger, shakes the main camera, plays the rumble clip and
 * destroys this object once the clip's length has passed.
 */
using UnityEngine;
using System.Collections;

public class ShakeTrigger : MonoBehaviour {

	public AudioClip rumble ;

	void OnTriggerEnter (Collider other) {
		if (other.tag == "Hero") {
			Camera.mainCamera.GetComponent<CameraCode>().ShakeRotation(0.5f);
			audio.PlayOneShot(rumble);
			StartCoroutine("waitDestroy", rumble.length);
		}
	}
	
	IEnumerator waitDestroy(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		Destroy(gameObject);
	}
}
