/*
 * A dropping crusher built on MovableObject. When a drop ends exactly at bottomClamp, it fires a
 * one-time broadcast that moves the camera limit and starts music. Every drop then makes Update
 * raise it back to topClamp. Contact near the bottom shakes the camera, and a first contact with
 * an Enemy while Sheel exists destroys Sheel, plays blood and runs the OpenPassage cutscene. A
 * HeroWeapon contact damages the hero.
 */
using UnityEngine;
using System.Collections;

public class Tumper : MovableObject
{	
	public GameObject 	on;
	public GameObject 	off;
	public GameObject 	Sheel;
	public GameObject 	sheelMusic;
	public GameObject 	BloodGroove;
	public GameObject 	lookat;
	public GameObject	RockPassage;
	public GameObject 	theHero;
	public GameObject 	thingToTargetAfterDrop;
	public AudioClip 	thwompHit;
	public AudioClip 	doorFinish;
	public AudioClip 	eyesSound;
	public string		functionToCallAfterDrop;
	public string		function2ToCallAfterDrop;	

	bool 						moveBackUp;
	bool						thwomped;		// Set to true when the tumper is down and set to false as it lifts back up
	PackedSprite				BloodSpill;		
	
	// Update is called once per frame
	void Update () 
	{
		if(moveBackUp)// If the tumper is set to move back up typically DoAfterDrop, lift up
		{
			if(thwomped)
			thwomped = false;
			
			// Translate defaults to local space, so this lifts the object 1 unit per second.
			transform.Translate(new Vector3(0, 1, 0) * Time.deltaTime);
		
			if (myTransform.localPosition.y >= topClamp)
			{
				myTransform.localPosition = new Vector3(myTransform.localPosition.x, topClamp, 0);
				moveBackUp = false;
			}
		}
	}
	

	// Execute this when the Tumper drops
	public override void DoAfterDrop()
	{
		// This is an exact float comparison, so only a drop ending exactly on bottomClamp counts
		// as a landing. moveBackUp is set in both cases.
		if(myTransform.localPosition.y == bottomClamp)
		{
			thwomped = true;
			
			if ( thingToTargetAfterDrop != null && functionToCallAfterDrop != null)
			{
				thingToTargetAfterDrop.BroadcastMessage(functionToCallAfterDrop);
				Camera.mainCamera.GetComponent<CameraCode>().leftLimit = 100f;
				sheelMusic.audio.Play();
			}
			
			// Clearing the name makes the null check above fail later, so the broadcast and music
			// happen on the first landing only.
			functionToCallAfterDrop = null;
		}
		moveBackUp = true;
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(myTransform.localPosition.y >= bottomClamp)
		{	
			// The shake and sound play only while y is between bottomClamp and bottomClamp + 3.
			if(myTransform.localPosition.y <= bottomClamp+3)
			{
				Camera.mainCamera.BroadcastMessage("Shake", 0.5f);
				audio.PlayOneShot(thwompHit);
			}
		}
		
		if(other.tag == "Enemy" && Sheel != null)
		{
			Destroy(Sheel.gameObject);
			// Clearing Sheel lets the enemy branch run just once, whether the trigger or the
			// collision path reaches it first.
			Sheel = null;
			BloodSpill = BloodGroove.transform.GetComponent<PackedSprite>();
			BloodSpill.PlayAnim("Blood");
			StartCoroutine("OpenPassage");
		}
		
		
		if(other.tag == "HeroWeapon")
		{
			GameObject.FindGameObjectWithTag("Hero").GetComponent<HeroHealth>().TakeDamage(10);
		}

	}// OnTriggerEnter
	
	void OnCollisionEnter(Collision other)
	{
		if(myTransform.localPosition.y >= bottomClamp)
		{	
			if(myTransform.localPosition.y <= bottomClamp+3)
			{
				Camera.mainCamera.BroadcastMessage("Shake", 0.5f);
				audio.PlayOneShot(thwompHit);
			}
		}
		
		if(other.transform.tag == "Enemy" && Sheel != null)
		{
			Destroy(Sheel.gameObject);
			Sheel = null;
			BloodSpill = BloodGroove.transform.GetComponent<PackedSprite>();
			BloodSpill.PlayAnim("Blood");
			StartCoroutine("OpenPassage");
			
			TurnOn();
		}
		
		
		if(other.transform.tag == "HeroWeapon")
		{
			GameObject.FindGameObjectWithTag("Hero").GetComponent<HeroHealth>().TakeDamage(10);
		}

	}// OnCollisionEnter
	
	
	
	/// <summary>
	/// The timed cutscene runs: eyes sound, 2 s, pan to lookat, 4 s, a long shake, 1 s, then the
	/// rock rises 15 units over 14 s. The looping audio plays for 2 s, the door sound follows, and
	/// 1 s later the camera pans back to the hero.
	/// </summary>
	IEnumerator OpenPassage()
	{
		audio.PlayOneShot(eyesSound);
		yield return new WaitForSeconds(2);
		Camera.mainCamera.GetComponent<CameraCode>().StartPan(lookat.gameObject,false);
		yield return new WaitForSeconds(4);
		Camera.mainCamera.BroadcastMessage("Shake", 5.5f);
		yield return new WaitForSeconds(1);
		iTween.MoveBy(RockPassage, new Vector3(0,15,0), 14);
		audio.Play();
		yield return new WaitForSeconds(2);
		audio.Stop();
		audio.PlayOneShot(doorFinish);
		yield return new WaitForSeconds(1);
		Camera.mainCamera.GetComponent<CameraCode>().StartPan(theHero.gameObject,true);
		
	}

	void turnOn()
	{
		Camera.mainCamera.GetComponent<CameraCode>().leftLimit = -300f;
	}
	
	/// <summary>
	/// Swaps which of the on and off objects is active, and replaces the leftLimit of 100 set at
	/// the first landing with -300.
	/// </summary>
	void TurnOn()
	{
		on.active = true;
        off.active = false;		
		Camera.mainCamera.GetComponent<CameraCode>().leftLimit = -300f;
	}
}
