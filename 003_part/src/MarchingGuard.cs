/*
 * Marches a guard on a timed loop that Start begins and that runs while guardWalking stays true.
 * Awake caches the guard's PackedSprite so each leg can switch between the March and Idle
 * animations.
 */
using UnityEngine;
using System.Collections;

public class MarchingGuard : MonoBehaviour {
	
	//attach to guards who march up and down the castle
	public float Distance;
	public float speed;
	public GameObject guard;

	private PackedSprite ps; 
	private bool guardWalking = true;
	
	void Awake()   
	{
		ps = guard.GetComponent<PackedSprite>();
	}
	
	void Start() 
	{
		StartCoroutine("GuardMarch");
	}

	IEnumerator GuardMarch()
	{
		while (guardWalking)
		{
		yield return new WaitForSeconds(3.0f);
		// speed goes to iTween as the time the move takes, so it is a duration in seconds, not a
		// rate.
		iTween.MoveBy(gameObject, iTween.Hash("x", -Distance , "time", speed, "easeType", iTween.EaseType.linear));
		ps.DoAnim("March");
		
		yield return new WaitForSeconds(3.0f);
		ps.DoAnim("Idle");
		
		yield return new WaitForSeconds(2.0f);
		iTween.MoveBy(gameObject, iTween.Hash("x", -Distance , "time", speed, "easeType", iTween.EaseType.linear));
		// The 180 degree turn is undone after the next wait, so every cycle ends facing the way it
		// started.
		transform.rotation *= Quaternion.Euler(new Vector3(0,180,0));
		ps.DoAnim("March");
		
		yield return new WaitForSeconds(3.0f);
		transform.rotation *= Quaternion.Euler(new Vector3(0,180,0));
		
		ps.DoAnim("Idle");
		
		}
	}
	
	public void Continue()
	{

	}

	public void Stop()
	{

	}
}
