/*
 * Activate sets every direct child named "Particle System" to emit at 512 for one second and then
 * drops it to 1, whatever rate it had before.
 */
using UnityEngine;
using System.Collections;

public class Mushroom : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	}
	
	
	
	public void Activate()
	{
		StartCoroutine( DoStuff() );
	}
	
	IEnumerator DoStuff()
	{
		Debug.Log("Doing Stuff");
		
		// foreach over a Transform visits only direct children, not deeper descendants.
		foreach(Transform go in transform)
		{
			if (go.name == "Particle System")
			{
				Debug.Log("Found Particle System");
				go.particleSystem.emissionRate = 512;
			}
		}
		
		yield return new WaitForSeconds(1);
		
		foreach(Transform go in transform)
		{
			if (go.name == "Particle System")
			{
				go.particleSystem.emissionRate = 1;
			}
		}
	}

}
