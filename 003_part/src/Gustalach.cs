/*
 * Runs a scripted character through a per-frame state machine. Update dispatches on
 * currentBehavior, and each state method either acts once and hands off by setting a new behavior,
 * or keeps running until a condition is met. Walking moves toward target and, on arrival, either
 * switches to behaviourAfterWalk or, if goToExit is set, starts a timed level load. Other objects
 * steer him through messages and public calls. Coroutines add the timed steps, such as the camera
 * pan after death and the music fade started by the second horn blow.
 */
using UnityEngine;
using System.Collections;
using System.Xml;    // for XML processing

public class Gustalach : Entity {

	public GameObject gustalachSprite;

	public Behaviors currentBehavior; // Which one he's doing now
	public Behaviors behaviourAfterWalk; // Which one he should switch to when he gets to his destination
	public Behaviors behaviourAfterIdle;
	public Behaviors behaviourAfterBlowHorn;

	public AudioClip hornSound;

	public GameObject placeToGo;
	public GameObject placeToGo2;
	public GameObject placeToGo3;
	public GameObject dialogueSys2;
	public GameObject dialogueSys3;
	public GameObject target;
	public GameObject thingToTarget;
	public string FunctionToRun;

	public GameObject moonshine;
	public bool goToExit;

	public float targetDistance;

	public int amountOfHornBlows;
	
	SuperSprite GustalachPS;
	
	public GameObject Gust;
	public bool InitialGust;
	
	
	public GameObject sngMusic;
	private float SNGvol = 1f;
	private bool fadeSNG;
	
	public enum Behaviors {
		Idle,      // Stand in his normal position
		Walking,   // Go to a destination
		WakeUp,    // Sit up and wake up
		Inactive,  // Don't do anything
		BlowHorn,  // Blow horn, cause explosion
		WalkToExit,
		WalkTo
	}

	// Hurley Equip Icon
	public Texture2D HurleyIcon = null;
	public Rect HurleyRect;
	
	GameObject	hero;

	
	void Start () {
		alive = true;
		base.Start();

	}
	
	/// <summary>
	/// Runs before Start, so the opening walk set here is in place for the first Update. He starts
	/// out walking to placeToGo3 only in a level whose name starts with that prefix and only with
	/// InitialGust set.
	/// </summary>
	void Awake () {
		
		hero = GameObject.FindGameObjectWithTag("Hero");
		
		GustalachPS = Gust.GetComponent<SuperSprite>();
		
		if(Application.loadedLevelName.StartsWith("wasteland_snailCamp_Beta") && InitialGust == true) {
			
	        GustalachPS.PlayAnim("Walk");
			currentBehavior = Behaviors.Walking;

			target = placeToGo3;
			LookAtTargetNew(placeToGo3.transform.position);
			
		}

	}

	void Update () {
		
		Debug.DrawLine(this.transform.position, this.transform.position + this.up, Color.red);
		
		// The walking states broadcast StartMoving and Idle broadcasts StopMoving every frame, to
		// this object and its children, which WalkingAudio uses to start or stop footsteps.
		// WalkToExit and WalkTo set Walking themselves, so each runs for one frame only.
		switch(currentBehavior) {
			case Behaviors.Inactive:
				break;
			
			case Behaviors.Idle:
				Idle();
				BroadcastMessage("StopMoving");
				break;
			
			case Behaviors.WakeUp:
				WakeUp();
				break;
			
			case Behaviors.Walking:
				Walking();
				BroadcastMessage("StartMoving");
				break;

			case Behaviors.BlowHorn:
				DoBlowHorn();
				break;
				
			case Behaviors.WalkToExit:
				WalkToExit();;
				BroadcastMessage("StartMoving");
				break;

			case Behaviors.WalkTo:	
				WalkTo();
				BroadcastMessage("StartMoving");
				break;

		}		
	
		if(fadeSNG == true) {
			// The fade is lowered by 0.1 per second and played at that share of the music setting.
			if(SNGvol > 0) {
				SNGvol -= 0.1f * Time.deltaTime;
				// Scaled by the music setting each frame. Starting from 1, the fade reaches zero
				// after about 10 seconds, and after that the volume stays as it was last set.
				sngMusic.audio.volume = SNGvol * Inventory.musicVolume;
			}
		}
	}
	
	
	// Idle
	void Idle() {
		GustalachPS.DoAnim("Idle");
		
	}

	
	/// <summary>
	/// MoveToPlace sets Walking, but that is overwritten at once, so the next frame runs DoBlowHorn
	/// from placeToGo.
	/// </summary>
	void WakeUp() {
		MoveToPlace();
		currentBehavior = Behaviors.BlowHorn;
	}

	public void Walking() {
	
		LookAtTargetNew(target.transform.position);
		WalkNew(Time.deltaTime);

		// Have we gotten there?
		if(Vector3.Distance(transform.position, target.transform.position) < targetDistance) {
			
			// goToExit is cleared on arrival, so DelayExit starts once and the next frame turns to
			// behaviourAfterWalk.
			if(goToExit) {
				goToExit = false;
				// Hands control back to the hero before DelayExit loads the next level three
				// seconds later.
				hero.GetComponent<Hero>().determineAction("idle");
				Hero.heroIsActive = true;
				StartCoroutine("DelayExit");
			}
            else {
            
                currentBehavior = behaviourAfterWalk;

            }
		}
	}

	public void MoveToPlace() {
		this.transform.position = placeToGo.transform.position;
		currentBehavior = Behaviors.Walking;
		// Faces target, not placeToGo, so target must already be set.
		LookAtTargetNew(target.transform.position);
	}

	/// <summary>
	/// Sets goToExit so that the Walking arrival branch starts the level change. It also turns off
	/// the camera script, makes the hero follow with player control off, and clears this object's
	/// tag and collider for the walk out.
	/// </summary>
	public void WalkToExit() {
		
		this.gameObject.tag = "Untagged";
		goToExit = true;
		currentBehavior = Behaviors.Walking;
		
		GustalachPS.DoAnim("Walk");
		
		Camera.mainCamera.GetComponent<CameraCode>().enabled = false;
		
		target = placeToGo;
	
		LookAtTargetNew(placeToGo.transform.position);
		
		gustalachSprite.transform.eulerAngles = new Vector3(0, 0, 0);

		GameObject buddy = GameObject.FindGameObjectWithTag("Hero");
		buddy.GetComponent<Hero>().determineAction("follow");
		
		Hero.heroIsActive = false;
		
		
		collider.enabled = false;
	
	}
	
	
	public void Pathfinder() {
		GetComponentInChildren<BoxCollider>().enabled = false;
		StartCoroutine("FollowPath");
	}
		

	/// <summary>
	/// After 1 s heads for placeToGo, and after 6.3 s more for placeToGo2, then moves the dialogue
	/// to XML section 1.
	/// </summary>
	IEnumerator FollowPath()  {
		yield return new WaitForSeconds(1f);
		WalkTo();
		yield return new WaitForSeconds(6.3f);
		WalkTo2();
		BroadcastMessage("SetXMLSection", 1);
	}
		
	public void WalkTo() {
    	
    	GustalachPS.PlayAnim("Walk");

		currentBehavior = Behaviors.Walking;
		target = placeToGo;
		LookAtTargetNew(placeToGo.transform.position);
	}

	public void WalkTo2() {

    	GustalachPS.PlayAnim("Walk");
    	
		currentBehavior = Behaviors.Walking;
		target = placeToGo2;
		LookAtTargetNew(placeToGo2.transform.position);
	}

	/// <summary>
	/// The count picks the step. At -1 he blows without counting and moves on. At 0 he plays
	/// WalkHorn, moves on and counts to 1. At 1 he starts the music fade, plays Blow, reverts to
	/// Idle a second later and counts to 2. That last step leaves the behavior as BlowHorn, so
	/// later calls see 2 and match nothing.
	/// </summary>
	public void DoBlowHorn() {

        if(amountOfHornBlows == -1) {
        
        	GameObject SheelaNaGig = GameObject.Find("SheelaNaGig");
        	SheelaNaGig.BroadcastMessage("HornEffect");
        
           	currentBehavior = behaviourAfterBlowHorn;
		
			audio.PlayOneShot(hornSound);
		}

		else if(amountOfHornBlows == 0) {
			
			GameObject SheelaNaGig = GameObject.Find("SheelaNaGig");
        	SheelaNaGig.BroadcastMessage("HornEffect");
        
           	currentBehavior = behaviourAfterBlowHorn;
           	GustalachPS.DoAnim("WalkHorn");
			
			
			audio.PlayOneShot(hornSound);

			amountOfHornBlows++;
		}
		
		else if(amountOfHornBlows == 1) {
		
			fadeSNG = true;
		
			GameObject SheelaNaGig = GameObject.Find("SheelaNaGig");
        	SheelaNaGig.BroadcastMessage("HornEffect");
        	
			audio.PlayOneShot(hornSound);

			GustalachPS.DoAnim("Blow");
        	GustalachPS.PlayAnim("Blow");
        	
        	StartCoroutine("RevertToIdle");
        	
        	amountOfHornBlows++;
        	
		}

	}
	
	IEnumerator RevertToIdle() {
	
		yield return new WaitForSeconds (1f);
		
		GustalachPS.DoAnim("Idle");
	
	}
	
	/// <summary>
	/// Clears the tag; Moonshine deals damage to this object only while it is Untagged.
	/// </summary>
	public void SetTagToEnemy() {
		this.tag = "Untagged";
			
	}
	
	
	public void Stun () {
		
		
	}
	
	/// <summary>
	/// Damage below 2 only plays Blow. Exactly 20, the amount an exploding Moonshine sends, kills
	/// him. Any other amount does nothing.
	/// </summary>
	public void TakeDamage (int damage) {
		if(damage < 2) {
			Debug.Log("Haha no damage");
			GustalachPS.DoAnim("Blow");
		}
		
		else if (damage == 20) {
			GustalachPS.DoAnim("Death");
			GameObject man = GameObject.FindGameObjectWithTag("GameManager");
			man.GetComponent<QuestManager>().PlayWinSound();

			Debug.Log("Gustalach Dead");
			
			GameObject him = GameObject.FindGameObjectWithTag("Hero");
			him.GetComponent<Hero>().attackRange = 5f;
			
			StartCoroutine("PanDelay");
			this.tag = "Untagged";
			
			GameObject birdie = GameObject.Find("FlyingBirdActivate");
			birdie.GetComponent<GroundBalloon>().enabled = true;
			
		}
	
	}

	/// <summary>
	/// After 1 s it pans the camera back and broadcasts FunctionToRun to thingToTarget. 1.5 s later
	/// it disables every direct child of KuTrap named Collider.
	/// </summary>
	IEnumerator PanDelay() {
		yield return new WaitForSeconds (1f);
		Camera.mainCamera.GetComponent<CameraCode>().PanBackToHero();
		thingToTarget.BroadcastMessage(FunctionToRun);
		
		yield return new WaitForSeconds (1.5f);
		
		// Shut off the final trap
		GameObject trap = GameObject.Find("KuTrap");
		for (int i=0; i < trap.transform.GetChildCount(); i++) { 
			if(trap.transform.GetChild(i).gameObject.name == "Collider"){
				trap.transform.GetChild(i).gameObject.SetActive(false);
			} 
		} 
		
		
	}

	IEnumerator DelayExit() {
        yield return new WaitForSeconds(3);

        Application.LoadLevel("4SnailDudeTrek");
	}

	/// <summary>
	/// Gives the hero the hurley: item icon and position, the equip animation and inventory flag,
	/// objective 9, and the next dialogue section. It then tells moonshine that it is ready.
	/// </summary>
	void equipHurley() {
		hero.BroadcastMessage("SetItemImage", HurleyIcon);
		hero.BroadcastMessage("SetItemPos", HurleyRect);
		hero.BroadcastMessage("StartAnim");
        hero.BroadcastMessage("equipHurley");
        Inventory.hasHurley = true;
        
        ObjectiveReader.SetObjective(9);
        
        BroadcastMessage("advanceXMLSection");
        
        moonshine.BroadcastMessage("MoonshineReady");
	}

}
