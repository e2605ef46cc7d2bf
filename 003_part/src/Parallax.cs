/*
 * Each frame places the object at the camera's x and y scaled by xoffSet and yOffset, keeping its
 * own starting z; for example, xoffSet 0.5 with camera x 10 gives x 5. Awake replaces any
 * inspector camera with the main camera.
 */
using UnityEngine;

public class Parallax : MonoBehaviour
{
	public Transform mainCamera;
	public float xoffSet;
	public float yOffset;
	public float Speed;
	
	private float myZ;
	
	private Transform myTransform;
	
	void Awake()
	{
		myTransform = transform;
		myZ = transform.position.z;
		mainCamera = Camera.mainCamera.transform;
	}
	
	void Update()
	{
		myTransform.position = new Vector3(mainCamera.position.x * xoffSet
				, mainCamera.position.y * yOffset, myZ );
	}
}
