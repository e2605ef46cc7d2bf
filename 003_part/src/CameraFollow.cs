/*
 * Once Activate has been called, the camera moves right at a steady speed every unpaused frame,
 * starting level with the hero on X and Z.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
	bool activated;
	
	public float speed = 1;
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
		if(activated && !IsPaused.isPaused)
		{
			transform.Translate(Vector3.right * Time.deltaTime * speed);
		}
	
	}
	
	
	public void Activate()
	{
		Vector3 heroPos = GameObject.FindGameObjectWithTag("Hero").transform.position;
		
		// Keeps the camera's own height and takes only the hero's X and Z, so the view stays at
		// its set vertical framing.
		transform.position = new Vector3(heroPos.x, transform.position.y, heroPos.z);
		activated = true;
	}
	
	public void Deactivate()
	{
		activated = false;
	}
}
