/*
 * Moves the object left at CloudSpeed units per second; once its x reaches ReachedX or less, it
 * jumps to moveToX with y and z kept, so the cloud loops endlessly.
 */
using UnityEngine;

public class Clouds : MonoBehaviour {
	
	public float CloudSpeed;
	public float ReachedX;
	public float moveToX;
	
	void Update()
	{
		float moveLeft = CloudSpeed * Time.deltaTime;
		transform.Translate(Vector3.left*moveLeft);
		
		if(transform.position.x <= ReachedX)
		{
			transform.position = new Vector3(moveToX, transform.position.y, transform.position.z);
			
		}
	}
}
