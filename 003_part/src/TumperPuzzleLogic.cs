/*
 * A MovableObject that reports its end positions to a target. Landing exactly on bottomClamp
 * broadcasts downEffect and shakes the camera only if isDown was still false. Reaching topClamp
 * broadcasts upEffect. SendDown and SendUp move the object 5 units over 2 seconds.
 */
using UnityEngine;
using System.Collections;

public class TumperPuzzleLogic : MovableObject 
{
	public GameObject 	thingToTargetAfterDrop;
	public AudioClip 	thwompHit;
	public string		upEffect;
	public string		downEffect;
	public bool			isDown;
	public bool			Thwompable;
	
	void Awake()
	{
		ObjectiveReader.SetObjective(18);
	}
	
	public override void DoAfterDrop()
	{
		if(myTransform.localPosition.y == bottomClamp)
		{
			if(!isDown)
			{
				Camera.mainCamera.BroadcastMessage("Shake", 0.3f);
			}
			
			thingToTargetAfterDrop.BroadcastMessage(downEffect);
			Thwompable = true;
			isDown = true;
			// Thwompable turns back off 0.5 s after each landing.
			StartCoroutine("Killable");
		}
		else if(myTransform.localPosition.y == topClamp)
		{
			thingToTargetAfterDrop.BroadcastMessage(upEffect);
			isDown = false;
		}
		
	}// DoAfterDrop()
	
	public void SendDown()
	{
		if(!isDown)
		{
			// isDown flips when the move starts, not when it ends, so a repeated SendDown during
			// the 2-second tween is ignored.
			iTween.MoveBy(gameObject, new Vector3(0, -5, 0), 2);
			isDown = true;
		}
	}
	
	public void SendUp()
	{
		if(isDown)
		{
			iTween.MoveBy(gameObject, new Vector3(0, 5, 0), 2);
			isDown = false;
		}
	
	}// SendUp()
	
	void OnTriggerEnter(Collider other)
	{
		// Only the hero's weapon entering in the first half second after a landing deals the
		// damage.
		if(other.tag == "HeroWeapon" && Thwompable)
		{
			AccessObject.Access("Hero", "TakeDamage", 10);
		}
	}
	
	IEnumerator Killable()
	{
		yield return new WaitForSeconds(0.5f);
		
		Thwompable = false;
	}
	
}// Class
