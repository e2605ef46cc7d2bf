using UnityEngine;
using System.Collections;

/// <summary>
/// Old-gate lift that turns the hero towards the camera, carries it, then asks the loader to fade.
/// </summary>
public class LiftOldGate : MonoBehaviour {
	
	public float Speed = 2f;
	public Transform Destination;  //the travel point
	public Transform theHero; //the parenting the hero gameObject
	public GameObject heroSprite; //the hero sprite
	public GameObject loader; //old gate loader
	
	public float DepthChange;  //this is the z value
	public bool Active = false; //bool to define whether the lift is about to use the exit
	public bool LoadOnArive = false; //if the lift is a teleporter then this loads the level
	public string LevelToLoad; //name of level to load
	
	//sounds controller
	GameObject gameManager;
	
	public float alphaFadeValue = 0.0f; //Fade for final screen
	public Texture blackTexture;
	public float fadeOutTime; //How long the fade out lasts
	public bool FadeyOut; //When true, starts fade out (for all screens but the main splash one)
	

	//sounds
	public AudioClip lift;
	private bool playingLift=true;
	
	void Start()
	{
		//find the gameObject
		if(gameManager == null)
		{
			gameManager = GameObject.FindGameObjectWithTag("GameManager");
		}
	}
	
	void Update() 
	{
		// Move switches this component off on arrival, which also stops Update starting any more
		// fades.
		if (Active) //when there is a call to move the lift, move it!
		{
			Move();
		}
		//What to do with the fade at the end
		if (FadeyOut)
		{
			// A new FadedOut coroutine is started on every frame while FadeyOut is set.
			StartCoroutine("FadedOut");
		}
	}
	
	void Move()
	{
		if (playingLift)
		{
			audio.PlayOneShot(lift);
			playingLift=false;
		}
		//if the lift is away from the destination move it towards the destination
		if (Vector3.Distance(Destination.position, transform.position) > 2.0f)
		{
			transform.Translate((Destination.position - transform.position).normalized * Speed * Time.deltaTime);
		}
		else //otherwise deactivate the lift
		{
			//if the hero isnt null make hte parent null
			if(theHero != null)
			{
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
			
			// Disabling stops Update, so the arrival branch runs once.
			this.enabled = false;
			
		}
		
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(other.tag == "Hero")
		{			
			StartCoroutine("LiftDelay",other);
		}
	}
	
	
	IEnumerator LiftDelay(Collider other)
	{
		//stop the hero moving off the lift and falling to its death
		Hero.heroIsActive = false;
		// Depth is switched off so the hero's sprite depth does not change while the z is forced
		// to 128.
		heroSprite.GetComponent<Depth>().enabled = false;


		yield return new WaitForSeconds(1.0f);

		// Facing south makes the hero look at the camera.
		GameObject.FindGameObjectWithTag("Hero").GetComponent<Hero>().CurrentDirection = Hero.Direction.South;

		//let the hero look at the camera for a little while before the fade
		yield return new WaitForSeconds(2.0f);

		// This uses theHero as assigned in the Inspector, before it is replaced by the collider's
		// transform.
		theHero.transform.position = new Vector3(theHero.transform.position.x,theHero.transform.position.y, 128f);
		theHero = other.transform;
		
		
		//set the hero to move with the parent
		theHero.parent = transform;
		
		
		Active = true;
		yield return new WaitForSeconds(2.0f);

		//trigger the delayed fade
		loader.BroadcastMessage("ReverseFade");
	}
}
