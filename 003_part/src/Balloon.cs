/*
 * Flapping-bird minigame driven by a countdown. threeTwoOne starts at 23 and drops once per
 * second, and FixedUpdate reads it as phases: above 20 the bird eases toward a start point, from
 * 19 to 10 a press starts the game, and from 10 to 1 a shrinking lift is applied. Once the game
 * has started, holding Space, the left mouse button or joystick button 0 thrusts the bird upward.
 * Touching Ground reloads the level or, after enough time aloft, loads the end scene. Obstacles
 * tint the bird and make it heavier.
 */
using UnityEngine;
using System.Collections;

public class Balloon : MonoBehaviour {
	
	public float Force;
	public float Mass = 1.0f;
	private bool gameStarted = false;
	
	private Vector3 ForceVector;
	
	public int threeTwoOne = 23;
	
	public AudioClip[] Damage;
	public AudioClip[] flaps;
	bool flapping;
	bool diving;
	
	private PackedSprite FlyingBird;
	public GameObject Birdy;
	private Vector3 pos = new Vector3(-4.152617f,3.543766f,0);
	private Vector3 vel = Vector3.zero;
	
	private PackedSprite BirdLightning;
	public GameObject Lightning;
	
	public GameObject BirdyKu;
	public string leveltoload;
	
	public float distanceTravelled;
	public float distanceToCompletion;

	public GUIStyle myStyle;
	
	
	void Awake()
	{
		// An unset limit defaults to 60; distanceTravelled counts seconds of play, so this means a
		// minute aloft.
		if(distanceToCompletion == 0)
		{
			distanceToCompletion = 60;
		}
		
		FlyingBird = Birdy.GetComponent<PackedSprite>();
		BirdLightning = Lightning.GetComponent<PackedSprite>();
	}
	
	void Start () {
		// Force is fixed to 5 here, overriding any Inspector value.
		Force = 5;
		ForceVector = new Vector3(0,Force,0);
		Debug.Log(ForceVector.ToString());
		rigidbody.mass = Mass;

		InvokeRepeating("ThreeTwoOneGo",1,1);
		
		FlyingBird.DoAnim("FlyingButtonHit");
		FlyingBird.SetAnimCompleteDelegate(Fly);
	}
	
	void Fly(SpriteBase sprite)
	{
	}
	
	void ThreeTwoOneGo()
	{
		threeTwoOne--;
		if (threeTwoOne <= 0)
		{
			 
			StartCoroutine("FlyDown");
			CancelInvoke("ThreeTwoOneGo");
			rigidbody.useGravity = true;
		}
		if (threeTwoOne == 10)
		{
			rigidbody.useGravity = true;
		}
	}
	
	void StartTheGame()
	{
		gameStarted = true;
		GameObject.FindGameObjectWithTag("BalloonGameManager").BroadcastMessage("RemoveHand");
		// Jumping to 9 skips the rest of the press window and enters the lift phase.
		threeTwoOne = 9;
		rigidbody.useGravity = true;
	}
	
      void FixedUpdate()
      {
	  if (IsPaused.isPaused == true)
	  {
	  	rigidbody.useGravity = false;
	  	rigidbody.Sleep();
	  }
	  
		if(IsPaused.isPaused == false)
		{	
			
	  
      if(gameStarted == true)
	  {
	  	rigidbody.useGravity = true;
	  	rigidbody.WakeUp();
	  
		if(Input.GetKey(KeyCode.Space) || Input.GetMouseButton(0) || Input.GetKey(KeyCode.Joystick1Button0))
		{
			Thrust();
		}
		else
		{
			NoThrust();
		}
		
		// In FixedUpdate, Time.deltaTime is the fixed step, so this sums play time in seconds.
		distanceTravelled += Time.deltaTime;
		if(distanceTravelled > distanceToCompletion)
		{
			ObjectiveReader.SetObjective(15);
		}
		
	  }
	  
	  if (threeTwoOne <= 10 && threeTwoOne > 0)
	  {
		  // Lift scales with the count: 10 gives about 1.82 and 1 about 0.18.
		  rigidbody.AddForce(new Vector3(0,threeTwoOne/5.5f,0));
	  }
	  if (threeTwoOne >= 10 && threeTwoOne < 20)
	  {
		 
	  	if(Input.GetKey(KeyCode.Space) || Input.GetMouseButton(0) || Input.GetKey(KeyCode.Joystick1Button0))
		{
		   StartTheGame();
		}
		
		
	  }
	  
	  if (threeTwoOne > 20 && threeTwoOne < 25)
	  {
		 	transform.position = Vector3.SmoothDamp(transform.position, pos, ref vel, 0.95f);
		 
	  }
	  }
      }
	
	void Thrust()
	{
		rigidbody.AddForce(ForceVector);
		diving = false;
		// The flapping flag allows one flap sound per second, however long thrust is held.
		if(flapping == false)
		{
			if(audio.isPlaying == true)
			{
				audio.Stop();
			}
			// Random.Range with int is exclusive of the top, so Length takes in the last clip.
			audio.PlayOneShot(flaps[Random.Range(0, flaps.Length)]);
			flapping = true;
			StartCoroutine("flapWait", 1.0f);
		}
		FlyingBird.DoAnim("FlyingButtonHit");
	}
	IEnumerator flapWait(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		flapping = false;
	}
	void NoThrust()
	{
		if(diving == false)
		{
			FlyingBird.DoAnim("FlyingButtonRelease");
			diving = true;	
						if(audio.isPlaying == false)
						{
						audio.Play();	
						}
			
		}
		
	}
	
	void FlyDown()
	{
		if(audio.isPlaying == false)
		{
		audio.Play();	
		}
	}
	
	void OnTriggerEnter(Collider other)
	{
		print("Triggered");
		if (other.tag == "Obstical")
		{
			BirdLightning.PlayAnim("Lightning");
			BirdyKu.renderer.material.color = Color.red;
			audio.PlayOneShot(Damage[Random.Range(0, Damage.Length)]);
			// Each hit adds 20% mass, going from 1 to 1.2 to 1.44, so the same ForceVector lifts
			// the bird less.
			Mass = Mass * 1.2f;
			rigidbody.mass = Mass;
			// Hiding the obstacle and disabling its collider keeps it from hitting the bird twice.
			other.renderer.enabled= false;
			other.collider.enabled = false;
			StartCoroutine(BackToGrey());
		}
		else if (other.tag == "Ground")
		{
			GameOver();
		}
	}
	
	IEnumerator BackToGrey()
	{
		yield return new WaitForSeconds(0.2f);
		BirdyKu.renderer.material.color = Color.gray;
	}
	
	void GameOver()
	{
		if(distanceTravelled > distanceToCompletion)
		{
			GameObject.FindGameObjectWithTag("BalloonGameManager").BroadcastMessage("GameOver");
			Application.LoadLevel("FlyingBirdGameEND");
		}
		else
		{
			Application.LoadLevel(Application.loadedLevelName);
		}
	}
	
	void OnGUI()
	{
		// Shows threeTwoOne minus 10, so counts 20 down to 11 appear as 10 down to 1.
		if (threeTwoOne > 0 && threeTwoOne > 10 && threeTwoOne < 21)
	  	{
		  GUI.Label(new Rect(Screen.width/2, Screen.height/2,50,50), (threeTwoOne-10).ToString(),myStyle);
	  	}
	}
	
}
