/*
 * On the ChangeBottomLimit message, sets CameraCode's bottom clamp and jumps the main camera
 * straight to that y instead of letting Follow ease it. Start must run first to cache cCode.
 */
using UnityEngine;

public class ChangeCameraBounds : MonoBehaviour {

public float newYBottomLimit;
CameraCode cCode;

	// Use this for initialization
	void Start () {
		cCode = Camera.mainCamera.GetComponent<CameraCode>();
	
	}
	
	void ChangeBottomLimit()
	{
		cCode.botomLimit = newYBottomLimit;
		Camera.mainCamera.transform.position = new Vector3(	Camera.mainCamera.transform.position.x,
		                                                   		newYBottomLimit,
		                                                   		Camera.mainCamera.transform.position.z);
	}

}
