/*
 * Keeps this object's z tied to its screen height, once in Start and then every frame with tweak
 * added, so objects lower on screen get a more negative z.
 */
using UnityEngine;

public class Depth : MonoBehaviour 
{
	private Transform myTransform;
	private float zPos;
	private Screen screen;
	public Camera cam;
	public float tweak;
	//tweek the depth by this value

	private float screenHeightMultiplier;
	private Vector3 screenPos;
	private int screenHeight;
	// Use this for initialization
	void Start () 
	{
		myTransform = transform;
		if(cam == null)
		{
			cam = Camera.mainCamera;
		}
		screenHeight = Screen.height;
		// With a 600-pixel screen this is -1/6: screen y 150 gives (600 - 150) * -1/6 = -75, the
		// top edge gives 0 and the bottom -100.
		screenHeightMultiplier = (1.0f/screenHeight)*(-100);
		zPos = calculateZPos();
		myTransform.position = new Vector3(myTransform.position.x, myTransform.position.y, zPos);
	}
	
	void Update ()
	{
		zPos = calculateZPos() + tweak;
		myTransform.position = new Vector3(myTransform.position.x, myTransform.position.y, zPos);
	}

	float calculateZPos()
	{
		screenPos = cam.WorldToScreenPoint(myTransform.position);
		float screenY = screenPos.y;	
	
		return (screenHeight - screenY) * screenHeightMultiplier;
	}
}
