/*
 * Bobs the object between yPos and yPos + BobAmount using PingPong on game time, through a
 * coroutine started every frame that applies the position after 0.1 s. turnOn stops the bobbing,
 * and turnOff resumes it from the current height.
 */
using UnityEngine;
using System.Collections;

public class ProximityShake : MonoBehaviour {
	
	public bool moving;
	public float BobAmount = 1f;
	private float yPos;
	public GameObject sprite;
	
	void Start ()
	{
		yPos = transform.position.y;
		moving = false;
	}
	
	
	void Update ()
	{
		if(moving != true)
		{
			
			StartCoroutine("bobDelay");
		}
	}
	
	public void turnOff()
	{
		moving = false;
		yPos = transform.position.y;
		Debug.Log("Turned Off!");
	
	}
	
	public void turnOn()
	{
		moving = true;
		Debug.Log("Turned On!");
		
	}
	
	IEnumerator bobDelay()
	{
		yield return new WaitForSeconds(0.1f);
		
		transform.position = new Vector3(transform.position.x, yPos + (Mathf.PingPong(Time.time, BobAmount)), transform.position.z);
	}
}
