using UnityEngine;
using System.Collections;

/// <summary>
/// Lift that shakes when the hero steps on it while ready, then carries the parented hero to
/// Destination and may load a level on arrival.
/// </summary>
public class Lift : MonoBehaviour 
{
	
	public float Speed = 2f;
	public float swingAmount = 3.0f;
	public Transform Destination;  //the travel point
	public Transform theHero; //the parenting the hero gameObject
	public Transform startPos;
	public float DepthChange;  //this is the z value
	public bool Active = false; //bool to define whether the lift is about to use the exit
	public bool LoadOnArive = false; //if the lift is a teleporter then this loads the level
	public string LevelToLoad; //name of level to load
	public bool ready = false;
	public bool shakeLift = false;
	

	public float alphaFadeValue = 0.0f; //Fade for final screen
	public float fadeOutTime; //How long the fade out lasts
	public bool FadeyOut; //When true, starts fade out (for all screens but the main splash one)
	
	//sounds
	GameObject gameManager;
	public AudioClip liftArrive;

	public GameObject musicPlayer;

	bool playMachineSound = true;


	void Start()
	{
		//find the gameObject
		if(gameManager == null)
		{
			gameManager = GameObject.FindGameObjectWithTag("GameManager");
		}
		
		//if you are spawning on the lift need to set its position to that of the Destinay

		if(Active)
		{
			if(Application.loadedLevelName == "wasteland_beginning_Beta")
			{
						// When spawning on this lift, its current transform becomes the start
						// point and the hero rides along from the first frame.
						startPos = transform;
						theHero.parent = transform;

			}
		}
		
		
	}
	
	void Update() 
	{

		if(shakeLift)
		{
			// PingPong runs between 0 and swingAmount; subtracting half centres the sway, so
			// swingAmount 3 gives -1.5 to +1.5 degrees.
			float theEdge = Mathf.PingPong(Time.time, swingAmount);
			transform.eulerAngles = new Vector3(0, 0, theEdge - swingAmount/2);
		}

		if (Active) //when there is a call to move the lift, move it!
		{
			Move();
			//play the machine sound
			if(playMachineSound)
			{
				audio.Play();
				playMachineSound = false;
			}
		}

		if (FadeyOut)
		{


		}
	}

	/// <summary>
	/// Called by message, for example from a lever; the lift reacts to the hero only after this has
	/// set ready to true.
	/// </summary>
	void ActivateLift(bool isReady)
	{
		ready = isReady;
	}
	
	void Move()
	{
		//if the lift is away from the destination move it towards the destination
		if (Vector3.Distance(Destination.position, transform.position) > 2.0f)
		{
			transform.Translate((Destination.position - transform.position).normalized * Speed * Time.deltaTime);
		}
		else //otherwise deactivate the lift
		{
			//--------ARRIVE-----------
			Hero.heroIsActive = true;
			audio.Stop();
			audio.PlayOneShot(liftArrive);
			Active = false;
			shakeLift = false;

			//play Wasteland music when touching the ground for first time
			if(musicPlayer != null)
			{
				musicPlayer.BroadcastMessage("StartList");
			}

			//un parent the hero from the lift so it does not take it with it
			if(theHero != null)
			{
				// The hero is unparented before any level load so it does not stay attached to the
				// lift.
				theHero.parent = null;
			}

			//if it should load a new level then load one
			if(LoadOnArive)
			{
				if(gameManager != null)
				{
					gameManager.BroadcastMessage("setStartPosition","East");
				}
				Application.LoadLevel(LevelToLoad);
			}

			//remove the lift collider after use on entering the level
			//it is needed to stop the hero standing on the place that dies
			if (Application.loadedLevelName.StartsWith("wasteland_beginning"))
			{
						// Throws if the lift has no child named "RemoveCollider".
						transform.Find("RemoveCollider").gameObject.collider.enabled = false;
						if(Destination.position == startPos.position)
						Debug.Log("Lift Destroyed");	
			}
			
		}
		
	}

	void OnTriggerEnter(Collider other)
	{
		if(ready)
		if(other.tag == "Hero")
		{
			shakeLift = true;
			StartCoroutine("LiftDelay",other);
		}
	}
	
	/// <summary>
	/// This check uses the exact name "wasteland_beginning" while Start uses
	/// "wasteland_beginning_Beta", so they only both fire if a level has each name.
	/// </summary>
	void OnTriggerExit(Collider other)
	{
		//Hero dies if walks off lift
		if(Application.loadedLevelName == "wasteland_beginning")
		{
			//kill Hero
			if(other.tag == "Hero")
			{
				Debug.Log("Exit Lift");
				// Destination now refers to the same transform as startPos, so the Translate below
				// also moves startPos.
				Destination = startPos;
				Destination.transform.Translate(0f, 10f, -75f);
				this.enabled = true;
				transform.Translate(0f, 0f,-75f);
				Hero.heroIsActive = false;
				Hero.stopDead = true;
			}
		}
	}
	
	/// <summary>
	/// Freezes and parents the hero first, waits a second during the shake, then starts moving and
	/// snaps the lift's z to DepthChange.
	/// </summary>
	IEnumerator LiftDelay(Collider other)
	{
		//stop the hero moving off the lift and falling to its death
		Hero.heroIsActive = false;
		theHero = other.transform;
		theHero.parent = transform;
		yield return new WaitForSeconds(1.0f);
		FadeyOut = true;
		
		//get the transform of the hero and set it to the lift so it rides up with it
		theHero = other.transform;
		//set the hero to move with the parent
		theHero.parent = transform;	
		Active = true;

		//move 2 back to 0
		transform.position = new Vector3(transform.position.x, transform.position.y, DepthChange);
	}
}
