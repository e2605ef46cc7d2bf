using UnityEngine;
using System.Collections;

/// <summary>
/// Enemy that walks back and forth between two waypoints and stops for 2 seconds when hit.
/// </summary>
public class Turtle : MonoBehaviour {

	
	public GameObject wayPoint1;
	public GameObject wayPoint2;
	private GameObject currentWaypoint;	
	public float speed = 0.1f;
	
	private Vector3 destination;
	private bool walking = true;
	/// <summary>
	/// Once set by doNotRecover, the walk sound no longer restarts, the hit animation is not
	/// broadcast and a hit no longer starts Recover.
	/// </summary>
	private bool notRecovering;

	public GameObject LaserEmiter;
	public AudioClip prisomPop;
	
	void Start() 
	{
		currentWaypoint = wayPoint1;
		// The destination is read once per switch, so a waypoint moved later is not followed until
		// the next switch.
		destination = currentWaypoint.transform.position;
	}
	
	void Update()
	{
	  if(!IsPaused.isPaused)
	  {
		if(walking)
		{
			Walk();
			if(!audio.isPlaying && !notRecovering)
			{
				audio.Play();
			}
		}
		else
		{
			audio.Stop();
		}
	  }
	}
	
	
	void Walk()
	{
		//Calculate distance from waypoint
		Vector3 floorDistance = destination - transform.position;
		// The 0.5 arrival radius must exceed speed, or each step overshoots the point and the
		// turtle never arrives.
		if (floorDistance.magnitude < 0.5f)
		{
			// direction - loop between the points
			changeWaypoint();
		}
		else
		{	
			floorDistance.Normalize();
			floorDistance *= speed;
			
			// Moves speed units per frame, not per second, so walking speed depends on frame rate.
			transform.Translate(floorDistance);
		}
	}
	
	
	void changeWaypoint()
	{
		if(currentWaypoint == wayPoint1)
		{
			currentWaypoint = wayPoint2;
			destination = currentWaypoint.transform.position;
		}
		else if(currentWaypoint == wayPoint2)
		{
			currentWaypoint = wayPoint1;
			destination = currentWaypoint.transform.position;
		}
	}
	
	/// <summary>
	/// Each hit restarts Recover, so two hits within 2 seconds start two recover timers.
	/// </summary>
	void Hit()
	{
		audio.Stop();
		audio.PlayOneShot(prisomPop);
		walking = false;
		if(!notRecovering)
		{
			BroadcastMessage("WeAreHit");
		}
		
		if(!notRecovering)
			StartCoroutine("Recover");
		LaserEmiter.BroadcastMessage("checkSolution");
	}
	
	
	
	IEnumerator Recover()
	{
		yield return new WaitForSeconds(2.0f);
		walking = true;
		BroadcastMessage("WeHaveRecovered");
	}
	
	
	void doNotRecover()
	{
		notRecovering = true;
		StopCoroutine("Recover");
	}
	
}// End Class
