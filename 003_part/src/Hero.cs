/*
 * Drives a player character on a 2D plane from input events: determineAction, ActivateRoll, Swipe
 * and SpinAttack record what was asked, and Update then runs the matching handler every frame
 * through applyAction and sends the chosen animation, direction and item to HeroAnimation.
 * Movement always heads for the shared "theTarget" object, either in a straight line or through
 * Navigate, which sphere-casts and picks a rotated detour point when the way is blocked. The
 * Available flag gates all per-frame work. Attacks, shots, bounces and object moves clear it, and
 * attackComplete, BounceComplete and moveComplete set it again. Rhythm attacks chain hits inside a
 * one-second window and raise damage with each hit until the window runs out.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class Hero : MonoBehaviour {
	/// <summary>
	/// applyAction dispatches on this value; the animation shown comes from a separate copy, so the
	/// two can differ.
	/// </summary>
	public 	enum Action
	{
		Idle,
		Walk,
		Attack,
		Die,
		MoveObject,
		DoStuff,
		Exit,
		Hammer,
		Follow,
		Roll,
		Shoot,
		Spin,
		None,
		Bounce
	}
	
	/// <summary>
	/// Eight compass headings numbered from 1. The numbers are what SetState receives, so
	/// renumbering changes which animation is picked.
	/// </summary>
	public enum Direction
	{
		West = 1,
		NW = 2,
		North = 3,
		NE = 4,
		East = 5,
		SE = 6,
		South = 7,
		SW = 8,
		NONE = 9
	}

	/// <summary>
	/// The numeric value goes to SetState with the action and direction; none (0) makes applyAction
	/// skip attacks.
	/// </summary>
	public enum Item
	{
		none = 0,
		Sword = 1,
		Hurley = 2
	}

	private bool alive = true;
	/// <summary>
	/// Static, so one flag is shared by every Hero. The "follow" contact clears it, after which
	/// determineAction ignores input and Update forces Idle unless the hero is exiting or
	/// following.
	/// </summary>
	public static bool heroIsActive = true;	
	/// <summary>
	/// While false, applyAction runs neither an action handler nor Animate. Strong knockback,
	/// attacks, shots, bounces and object moves clear it.
	/// </summary>
	public bool Available = true;
	public Item currentItem = Item.Sword;
	private CharacterController charController;
	public Action CurrentAction {
        get {
            return currentAction;
        }
        set {
            currentAction = value;    
        }
    }

	public void SetActioToAnimate (Action theAction)
	{
		actionToAnimate = theAction;
	}

	public 	Action currentAction;
	/// <summary>
	/// Kept apart from currentAction so that Follow can animate as Walk, and DoStuff or Exit can
	/// show walking until the hero arrives.
	/// </summary>
	private Action actionToAnimate;

	private Direction currentDirection;

	/// <summary>
	/// Detour angle in degrees that Navigate starts from; it is reset to this on each new contact
	/// and whenever a detour is found.
	/// </summary>
	private const float START_NAV_ANGLE = 35;
	public float Deadzone = 2.5f;
	public float Speed  = 6;
	public float atTargetDistance = 0.1f;
	private bool playRoll = true;

    public Direction CurrentDirection {
        get {
            return currentDirection;    
        }
        set {
            currentDirection = value;    
        }
    }
	
	private GameObject target = null;
	
	public float attackRange = 2.5f;
	public int Damage = 1;
	public GameObject heroWeapon;
	public InventoryItem activeItem;
	
	private Vector3 targetPos;
	public Vector3 moveVector;
	private Vector3 diferenceVector;
	
	public GameObject heroSprite;
	private HeroAnimation heroAnimation;

	public AudioClip[] attackSound;
	public AudioClip rollSound;
	/// <summary>
	/// Permutation of attack-sound indices. arrayCounter walks through it, and it is reshuffled
	/// after every clip has played, so no clip repeats until all have been heard.
	/// </summary>
	private int[] intArrayAttack;
	private int arrayCounter = 0;
	
	public GameObject enemyToAttack;
	public GameObject objectToMove;
	public GameObject InteractiveObject;
	public GameObject targetToFollow;
	private Vector3 oldPos;
	private bool waitToFollow = true;
	private float waitTime = 0;

	/// <summary>
	/// Seconds left in the current rhythm window. Each enemy contact during a chain refills it, and
	/// Update counts it down.
	/// </summary>
	public float rhythmTimeLeft = 0;
	public float rhythmAttackTime = 0.5f;
	public bool rhythmAttacking = false;
	public bool canRhythmAttack = false;
	/// <summary>
	/// Counts consecutive enemy contacts. Any other contact resets it to 0, and so does passing 4.
	/// </summary>
	private int attackPhase = 0;
	public float defaultSpeed = 6;

	public GameObject projectile;
	public Material slashMaterial;
	private GameObject swordFlash;

	public KnockBack knockback;
	public float spinAttackCooldown = 3;
	public bool canSpinAttack = true;

	public Vector3 rollDestination = Vector3.zero;
	public Vector3 rollDestPosition = Vector3.zero;
	public bool notRhythmAttacking = true;
	public float[] sizeTemp = new float[5];

	float rollTime = 0;
	public float rollSpeed = 5;
	public float rollDistance = 4;

	public Vector3 shootDirection = Vector3.zero;
	private FlickShooter flickShooter;

	public bool doSpinAttack;
	/// <summary>
	/// Extra step added to moveVector; attack decays it toward zero while the hero closes in during
	/// a rhythm chain.
	/// </summary>
	private Vector3 rhythmAddMove = Vector3.zero;
	private LineRenderer path;

	Vector3 navTarget = Vector3.zero;

	public GameObject hurtEffect;
	public GameObject halo;

	/// <summary>
	/// Fraction of the remaining distance at which Navigate places detour points; with the target
	/// 10 units away they sit 8 units out.
	/// </summary>
	float distMul = 0.8f;

	public AudioClip rhythm1;
	public AudioClip rhythm2;
	public AudioClip rhythm3;

	private TrailRenderer trail;

	public GameObject navTargetGameObject;
	/// <summary>
	/// Widened by 5 for each blocked Navigate call, up to 135.
	/// </summary>
	public float navAngle = START_NAV_ANGLE;
	public Vector3 tempDir1;
	public Vector3 tempTarget1;
	public Vector3 tempDir2;
	public Vector3 tempTarget2;
	private GameObject tempT1;
	private GameObject tempT2;
	private int collideCount = 0;
	private int collisionCount = 0;
	
	Vector3 oldHitPoint = Vector3.one;

	/// <summary>
	/// The object must carry a TrailRenderer, because its enabled flag is set straight away; the
	/// sword trail stays hidden until an attack shows it.
	/// </summary>
	private void Awake()
	{

		if(projectile == null)
		{
			Debug.Log("Projectile not set in editor");
		}
		flickShooter = gameObject.GetComponent<FlickShooter>();
		knockback = new KnockBack();
		trail = gameObject.GetComponent<TrailRenderer>();
		trail.enabled = false;

	}

    // Use this for initialization
    private void Start() {
        if (Inventory.hasSword) {
	    	currentItem = Item.Sword;
	    }

		// Builds the index list 0..n-1 and shuffles it into a random play order for attackSound,
		// e.g. [2,0,1] for three clips.
		intArrayAttack = new int[attackSound.Length];
		for(int i = 0;i <attackSound.Length;i++)
		{
			intArrayAttack[i] = i;
		}

		RandFuncs.Shuffle(intArrayAttack);
		// These assignments override any inspector values, so atTargetDistance, rollSpeed and
		// rhythmAttackTime are fixed at 0.5, 16 and 1 second.
		atTargetDistance = 0.5f;

		rollSpeed = 16;
		rhythmAttackTime = 1f;
		rhythmTimeLeft = rhythmAttackTime;
		alive = true;
		oldPos = transform.position;
		
		charController = transform.GetComponent("CharacterController") as CharacterController;
		currentAction = Action.Idle;
		actionToAnimate = currentAction;
		
		// Needs an object tagged "theTarget" in the scene; navTarget starts at its position.
		target = GameObject.FindGameObjectWithTag("theTarget");
		navTarget = target.transform.position;

		if (heroWeapon == null) {
			heroWeapon = GameObject.FindGameObjectWithTag("HeroWeapon");
		}
		
		heroAnimation = heroSprite.GetComponent<HeroAnimation>();

		// Helper objects: the first follows navTarget in MoveAround, and the other two mark the
		// candidate detour points Navigate tests.
		navTargetGameObject = Instantiate (new GameObject("a nav obect"),Vector3.zero,Quaternion.identity) as GameObject;;
		tempT1 = Instantiate (new GameObject("tempt1"),Vector3.zero,Quaternion.identity) as GameObject;;
		tempT2  = Instantiate (new GameObject("tempt2"),Vector3.zero,Quaternion.identity) as GameObject;;
	}
	
	// Update is called once per frame
	void Update () {
		// Saves the position before this frame's movement so the collision and steam handlers can
		// undo the frame's step by snapping back to it.
		oldPos = transform.position;
		applyAction(currentAction);

		// Knockback from HeroHealth is applied at twice its value per second while above 0.2.
		// Above 1 it suspends actions and below 1 it releases them; exactly 1 leaves Available
		// unchanged.
		if(GetComponent<HeroHealth>().impact.magnitude > 0.2)
		{
			charController.Move(GetComponent<HeroHealth>().impact*2*Time.deltaTime);
			if(GetComponent<HeroHealth>().impact.magnitude  > 1)
			{
				Available = false;
			}
			else if(GetComponent<HeroHealth>().impact.magnitude  < 1)
			{
				Available = true;
			}
		}
		
		// When the window runs out the combo resets, damage returns to 1, and the hurt effect is
		// taken back from the enemy it was attached to and re-parented to the hero.
		if(rhythmAttacking)
		{
			if(rhythmTimeLeft > 0)
			{
				Camera.mainCamera.GetComponent<CameraCode>().smoothTime = Camera.mainCamera.GetComponent<CameraCode>().attackSmoothTime;
				rhythmTimeLeft -= Time.deltaTime;
			}
		
			else
			{
				rhythmAttacking = false;
				
				attackPhase = 0;
				Damage = 1;
				heroAnimation.whichRhythmToAnimate = 0;
				
				hurtEffect.transform.parent = transform;
				hurtEffect.transform.localPosition = Vector3.zero;
				
				rhythmTimeLeft = rhythmAttackTime;
			}
		}
	
		else
		{
			Damage = 1;
		}

		// While control is handed off the hero is held idle, but Exit and Follow keep running.
		if(!heroIsActive)
		{
			if(currentAction != Action.Exit && currentAction != Action.Follow)
			{
				currentAction = Action.Idle;
				actionToAnimate = Action.Idle;
				heroAnimation.SetState(actionToAnimate.GetHashCode(), currentDirection.GetHashCode(), currentItem.GetHashCode());
			}
		}
	}

	/// <summary>
	/// contact names the kind of touch and activeObject the thing touched. Input is ignored while
	/// the hero is dead, paused, inactive or rolling; an unknown contact string only resets
	/// navTarget and navAngle.
	/// </summary>
	public void determineAction(string contact, GameObject activeObject = null)
	{
		if(alive && !(IsPaused.isPaused) && heroIsActive)
		{
			if(currentAction != Action.Roll)
			{
				// Each new command restarts navigation straight at the target with the starting
				// detour angle.
				navTarget = target.transform.position;
				navAngle = START_NAV_ANGLE;
				switch(contact)
				{
				case "ground":
					attackPhase = 0;
					currentAction = Action.Walk;
					actionToAnimate = currentAction;
					break;
				case "held":
					currentAction = Action.Walk;
					actionToAnimate = currentAction;
					break;
				case "interact":
					attackPhase = 0;
					currentAction = Action.DoStuff;
					InteractiveObject = activeObject;
					break;
				case "enemy":
					if(currentItem == Item.Sword)
					{
						// Attack sounds play only outside a rhythm chain; inside one, the combo
						// timer and trail are refreshed instead.
						if(!rhythmAttacking)
						{
							audio.PlayOneShot(attackSound[intArrayAttack[arrayCounter]]);
							arrayCounter++;
						}
						
						// With 3 clips the counter goes 0, 1, 2 and then hits 3, so it resets to 0
						// and the next cycle gets a new order.
						if(arrayCounter == intArrayAttack.Length)
						{
							arrayCounter = 0;
							RandFuncs.Shuffle(intArrayAttack);
						}
						
						if(rhythmAttacking)
						{
							rhythmTimeLeft = rhythmAttackTime;
							trail.enabled = true;
						}
					}
					
					currentAction = Action.Attack;
					enemyToAttack = activeObject;
			
					// Lunges toward a point 3 units short of the enemy, in x/y only, over a third
					// of rhythmAttackTime. Enemy at (10,0) and hero at (0,0) give the point (7,0)
					// and distVector (7,0,0); a hero at (8,0) gets (-1,0,0), a step back.
					if(Available) {
				
						Vector3 distVector = (enemyToAttack.transform.position-((enemyToAttack.transform.position-transform.position).normalized*3))-transform.position;
						distVector = new Vector3(distVector.x,distVector.y,0);
						iTween.MoveBy(gameObject, distVector, rhythmAttackTime/3);
					}
					
					// The phase runs 1, 2, 3, 4, 5 and is reset to 0 once it passes 4; every enemy
					// contact here starts or continues a rhythm chain.
					attackPhase ++;
					
					if(attackPhase > 0)
					{
						rhythmAttacking = true;
					}
					
					else
					{
						rhythmAttacking = false;
					}
					
					if(attackPhase > 4)
					{
							attackPhase = 0;
					}
				
					break;
				
				case "moveObject":
					attackPhase = 0;
					currentAction = Action.MoveObject;
					objectToMove = activeObject;
					break;
				case "noInput":
					currentAction = Action.Idle;
					attackPhase = 0;
					break;
				case "exit":
					attackPhase = 0;
					currentAction = Action.Exit;
					InteractiveObject = activeObject;
					break;
				// Clears the shared heroIsActive flag so later input is ignored, and animates
				// walking while following.
				case "follow":
					Debug.Log("Follow");
					attackPhase = 0;
					heroIsActive = false;
					currentAction = Action.Follow;
					actionToAnimate = Action.Walk;
					break;
				}
			}
		}
	}
	
	
	/// <summary>
	/// Runs once per frame from Update; the animation is refreshed after the handler so it reflects
	/// any change the handler made.
	/// </summary>
	private void applyAction(Action actionToApply)
	{
		if(Available)
		{
			switch(actionToApply)
			{
			case Action.Walk:
				moveHero();
				break;		
			case Action.DoStuff:
				interactWithObject(InteractiveObject);
				break;		
			case Action.Attack:
				if(currentItem != Item.none)
				{		
					attack(enemyToAttack);
				}		
				break;
			case Action.Idle:
				idle();
				break;		
			case Action.MoveObject:
				moveObject();
				break;			
			case Action.Exit:
				ExitScene(InteractiveObject);
				break;
			case Action.Follow:
				Follow();
				break;				
			case Action.Roll:
				Roll();
				break;				
			case Action.Shoot:
				Shoot();
				break;				
			case Action.Bounce:
				Bounce();
				break;				
			}
		
			Animate();
		}
	}		
	
	private void Animate()
	{
		// GetHashCode on these int-backed enums yields their numeric values, and those numbers are
		// what SetState receives.
		heroAnimation.SetState(actionToAnimate.GetHashCode(), currentDirection.GetHashCode(), currentItem.GetHashCode());
	}
	
	/// <summary>
	/// Moves in a straight line when the target follows the finger, and otherwise steers around
	/// obstacles through MoveAround. Within atTargetDistance the hero goes idle, unless it is
	/// exiting or the left mouse button is still held.
	/// </summary>
	private void moveHero()
	{	
		stopDead = false;
		if(target.GetComponent<Target>().followFinger)
		{
			targetPos = target.transform.position;
			diferenceVector = targetPos - transform.position;
			if (Vector3.Distance(targetPos, transform.position) > atTargetDistance) 
			{
				currentDirection = getDirection(diferenceVector);
				move(currentDirection, diferenceVector);
			} 
			else if(currentAction != Action.Exit && Input.GetMouseButton(0) == false)
			{
				currentAction = Action.Idle;
			}
		}
		else
		{
			MoveAround();
		}
	}
    /// <summary>
    /// Set when the hero is pushed back after being blocked, and cleared whenever a move starts.
    /// </summary>
    public static bool stopDead;
	/// <summary>
	/// The controller moves along the exact difference vector, not the 8-way direction. moveVector
	/// holds the snapped step scaled by Speed and frame time, plus rhythmAddMove. Z is forced back
	/// to 0 to keep the hero on the plane.
	/// </summary>
	private void move(Direction moveDirection, Vector3 moveVectorA) 
	{
		moveVector = dircetionToVector(moveDirection);
		moveVector.z = 0;
		moveVector *= Speed;
		moveVector *= Time.deltaTime;		
		moveVector += rhythmAddMove;



		charController.Move(moveVectorA.normalized*Speed*Time.deltaTime);
		if(transform.position.z != 0)
		{
			transform.position = new Vector3(transform.position.x, transform.position.y,0);
		}
	}

	/// <summary>
	/// Lets Navigate choose navTarget. If navTarget is within 0.1 of the target there is no detour
	/// and the hero heads straight for the target; otherwise it heads for the detour point.
	/// </summary>
	private void MoveAround()
	{
		targetPos = target.transform.position;
		float distance = Vector3.Distance(targetPos, transform.position);
		
		Navigate(targetPos, distance);
		navTargetGameObject.transform.position = navTarget;
		
		if((((targetPos-navTarget).magnitude <= 0.1)))
		{
			diferenceVector = targetPos - transform.position;
			distance = Vector3.Distance(targetPos, transform.position);
			if (distance > atTargetDistance) 
			{
				currentDirection = getDirection(diferenceVector);
				move(currentDirection, diferenceVector);
			} 
			else if(currentAction != Action.Exit && Input.GetMouseButton(0) == false)
			{
				currentAction = Action.Idle;
			}
		}
		else
		{
			diferenceVector = navTarget - transform.position;
			distance =  Vector3.Distance(navTarget, transform.position);
			
			if (distance > atTargetDistance) 
			{
				currentDirection = getDirection(diferenceVector);
				move(currentDirection, diferenceVector);
			} 
			else if(currentAction != Action.Exit && Input.GetMouseButton(0) == false)
			{
				currentAction = Action.Idle;
			}
		}
	}
	
	/// <summary>
	/// Moves the shared target onto the followed object each frame and walks to it at speed 3,
	/// keeping the audio playing; within 0.5 units it switches to Idle. Speed stays at 3
	/// afterwards. The other branch adds up waitTime and sets waitToFollow again after 2 seconds.
	/// </summary>
	private void Follow () 
	{
		if(waitToFollow)
		{
			actionToAnimate = Action.Walk;
			Speed = 3;
			target.transform.position = targetToFollow.transform.position;
			stopDead = false;
			if(audio.isPlaying == false)
			{
				audio.Play();
			}
			targetPos = target.transform.position;
			diferenceVector = targetPos - transform.position;
			currentDirection = getDirection(diferenceVector);
			if(Vector3.Distance(targetPos, transform.position) > 0.5f)
			{
				move(currentDirection, diferenceVector);
			}
			else
			{
				currentAction = Action.Idle;
			}
		}
		else
		{
			waitTime += Time.deltaTime;
			if(waitTime > 2)
			{
					Debug.Log("Follow");

				waitToFollow = true;
			}
		}
	}
	
	private void idle()
	{
		actionToAnimate = Action.Idle;
	}	
	
	private void stopDoingStuff()
	{
		enabled = false;
	}
	
	/// <summary>
	/// Measures distance in x/y only. Beyond attackRange+2 (4.5 by default) the hero walks toward
	/// the target. Otherwise it stops and broadcasts "Activate" once, since the action becomes
	/// Idle.
	/// </summary>
	private void interactWithObject(GameObject theThing)
	{
		if(Vector2.Distance(new Vector2(theThing.transform.position.x, theThing.transform.position.y), 
			new Vector2(transform.position.x, transform.position.y)) > attackRange+2)
		{
			actionToAnimate = Action.Walk;
			moveHero();
		}	
		else
		{
			currentAction = Action.Idle;
			actionToAnimate = Action.Idle;
			theThing.BroadcastMessage("Activate");
		}
	}

	/// <summary>
	/// Walks while farther than attackRange from the exit and the target is active. Once in range
	/// it broadcasts "UseTheExit" every frame and translates toward the target until within 0.3 of
	/// the exit; Translate bypasses the controller's collisions.
	/// </summary>
	private void ExitScene(GameObject theExit)
	{
		if(Vector3.Distance(theExit.transform.position, transform.position) > attackRange)
		{	
			if(target.gameObject.active)
			{
				actionToAnimate = Action.Walk;
				moveHero();
			}
		}	
		else
		{
			theExit.BroadcastMessage("UseTheExit");
			actionToAnimate = Action.Walk;
			targetPos = target.transform.position;
			diferenceVector = targetPos - transform.position;
			currentDirection = getDirection(diferenceVector);
			if(Vector3.Distance(theExit.transform.position, transform.position) > 0.3f)
			{
				transform.Translate(diferenceVector.normalized*Speed*Time.deltaTime);
			}
		}
	}
	
	/// <summary>
	/// Starts a roll unless a dialogue is open, the game is paused or a roll is already running.
	/// The swipe sets only the heading, since Roll normalizes it.
	/// </summary>
	public void ActivateRoll (Vector3 swipeVector)
	{
		if(Inventory.isDialogueOpen == false && !IsPaused.isPaused && currentAction != Action.Roll)
		{
			rollTime = 0;
			rollDestination = swipeVector;
			rollDestPosition = transform.position+rollDestination;
			currentAction = Action.Roll;
			BroadcastMessage("UseUnit");
		}
	}
	
	/// <summary>
	/// Any swipe requests Shoot, but the direction is stored only when the hurley is owned; without
	/// it, Shoot just returns to Idle.
	/// </summary>
	public void Swipe (Vector3 swipeVector)
	{
		if(Inventory.hasHurley == true)
		{
			shootDirection = swipeVector;
		}
		currentAction = Action.Shoot;
	}
	
	/// <summary>
	/// Moves at rollSpeed while rollTime is at most 0.5 s. With rollSpeed 16 that covers about 8
	/// units plus one more frame's step, whatever the swipe length.
	/// </summary>
	private void Roll ()
	{
		if(Available)
		{
			if(Inventory.hasSword == true)
			{
				// The roll sound plays once per roll; playRoll is re-armed when the roll ends.
				if(rollTime <= 0.5f)
				{
					rollTime += Time.deltaTime;
					charController.Move(rollDestination.normalized*rollSpeed*Time.deltaTime);
					currentDirection = getDirection(rollDestination.normalized);
					actionToAnimate = Action.Roll;
					if(playRoll == true)
					{
						audio.PlayOneShot(rollSound);
						playRoll = false;
					}
				}
				else
				{
					playRoll = true;
					rollTime = 0;
					rollDestination = Vector3.zero;
					rollDestPosition = Vector3.zero;
					// After the roll the hero keeps walking if a touch or the left mouse button is
					// still held, and goes idle otherwise; the target is told it may roll again.
					if(Input.multiTouchEnabled == true)
					{
						if(Input.touchCount > 0)
						{
							currentAction = Action.Walk;
							actionToAnimate = Action.Walk;
							BroadcastMessage("StartMoving");
							target.BroadcastMessage("CanRoll");
						}
						else if(Input.touchCount == 0)
						{
							currentAction = Action.Idle;
							actionToAnimate = Action.Idle;
							Debug.Log("let go");
						}
					}
					else
					{
						if(Input.GetMouseButton(0))
						{
							currentAction = Action.Walk;
							actionToAnimate = Action.Walk;
							BroadcastMessage("StartMoving");
							target.BroadcastMessage("CanRoll");
						}
						else
						{
							currentAction = Action.Idle;
							actionToAnimate = Action.Idle;
							target.BroadcastMessage("CanRoll");
						}
					}
					Available = true;
				}
			}
		}
	}

	/// <summary>
	/// Holds the hero in the Bounce animation until BounceComplete restores Available and Idle.
	/// </summary>
	public void Bounce () 
	{
		currentAction = Action.Bounce;
		actionToAnimate = Action.Bounce;
		heroAnimation.SetState(actionToAnimate.GetHashCode(), currentDirection.GetHashCode(), currentItem.GetHashCode());
		Available = false;
	}
	
	public void BounceComplete ()
	{
		Available = true;
		currentAction = Action.Idle;
		actionToAnimate = Action.Idle;
	}
    
    /// <summary>
    /// Suspends actions while an object is moved; moveComplete releases them.
    /// </summary>
    private void moveObject()
	{
		Available = false;
		actionToAnimate = Action.MoveObject;
	}
	
	public void moveComplete()
	{
		Available = true;
		currentAction = Action.Idle;
	}
	
	private void ChangeWeapon(Item item)
	{
		currentItem = item;
	}
	
	/// <summary>
	/// The item is set to Sword before the switch. Out of range, measured in x/y against
	/// attackRange, the hero walks toward the target with the trail shown. In range it deals one
	/// hit and clears Available, so there are no further hits until attackComplete.
	/// </summary>
	private void attack(GameObject enemy)
	{
		currentItem = Item.Sword;

		switch(currentItem)
		{
			case Item.Sword:
				if(Vector2.Distance(new Vector2(enemy.transform.position.x, enemy.transform.position.y), 
					new Vector2(transform.position.x, transform.position.y)) > attackRange)
				{
					actionToAnimate = Action.Walk;
					moveHero();
						trail.enabled = true;

					if(rhythmAttacking)
					{
						// Decays by Lerp at a rate of 3 per second, then snaps to zero below 0.2.
						if(rhythmAddMove.magnitude > 0.2)
						{
							rhythmAddMove = Vector3.Lerp(rhythmAddMove, Vector3.zero, 3*Time.deltaTime);
						}
						else
						{
							rhythmAddMove = Vector3.zero;
						}
					}
				}	
				else
				{
					targetPos = target.transform.position;
					diferenceVector = targetPos - transform.position;
					currentDirection = getDirection(diferenceVector);
					actionToAnimate = Action.Attack;
					enemy.BroadcastMessage("TakeDamage", Damage, SendMessageOptions.DontRequireReceiver);
					// Damage is sent before the increment, so hits in one chain deal 1, 2, 3 and
					// so on; Update resets it to 1 when the chain ends.
					if(rhythmAttacking)
					{
						//if rhythm smashes, deal more damage
						Damage++;
					}
					
					// The effect is attached to the enemy at z -75 and emits one particle; hits on
					// objects named "BunnyCollider" or "Target" skip it.
					if(enemy.name != "BunnyCollider" && enemy.name != "Target")
					{
						hurtEffect.transform.parent = enemy.transform;
						hurtEffect.transform.position = new Vector3(enemy.transform.position.x, 
						                                            enemy.transform.position.y, 
						                                            -75);
						hurtEffect.transform.particleSystem.Emit(1);
					}
					    
				    // Scales the effect by the rhythm step: step 0 gives 0.2 and step 3 gives 0.8,
				    // while any other step keeps the previous scale.
				    for(int i = 0; i < 4; i++)
				    {
						if(heroAnimation.whichRhythmToAnimate == i)
						{
							hurtEffect.transform.localScale = new Vector3((i+1)/5f, (i+1)/5f, (i+1)/5f);
						}
					}

					// The fourth step, index 3, triggers the finishing animation.
					if(heroAnimation.whichRhythmToAnimate == 3)
					{
						StartCoroutine("FinishingAnim",targetPos);
					}

					Available = false;
				}	
				break;
			case Item.Hurley:
				actionToAnimate = Action.Idle;
				break;
		}
	}

	/// <summary>
	/// The passed position is replaced with the target's current one. After 0.35 s the sprite
	/// shifts 1.5 units toward it, plays "Finisher" and shakes the camera; after 0.75 s more it is
	/// put back on the hero.
	/// </summary>
	private IEnumerator FinishingAnim(Vector3 targetPos)
	{
		targetPos = target.transform.position;
		Vector3 differenceVector = (targetPos-transform.position).normalized;

		yield return new WaitForSeconds(0.35f);

		GetComponentInChildren<PackedSprite>().gameObject.transform.position += differenceVector*1.5f;
		GetComponentInChildren<PackedSprite>().PlayAnim("Finisher");
		Camera.mainCamera.GetComponent<CameraCode>().ShakeRotationZ(0.3f);

		yield return new WaitForSeconds(0.75f);

		GetComponentInChildren<PackedSprite>().gameObject.transform.position = transform.position;
	}

	/// <summary>
	/// Releases the lock set by attack or Shoot, returns to Idle and hides the trail. SetState is
	/// called here so the idle pose shows at once.
	/// </summary>
	private void attackComplete()
	{
		Available = true;
		currentAction = Action.Idle;
		actionToAnimate = currentAction;
		heroAnimation.doingSomething = false;
		heroAnimation.SetState(actionToAnimate.GetHashCode(), currentDirection.GetHashCode(), currentItem.GetHashCode());
		trail.enabled = false;
	}
	
	/// <summary>
	/// Fires only with the hurley and when the shooter allows it; the hero then switches to the
	/// hurley, faces the shot and locks actions. Every path sets the action back to Idle, so one
	/// swipe fires at most once.
	/// </summary>
	private void Shoot()
	{
		if(Inventory.hasHurley == true)
		{
			if(flickShooter.CanShoot() == true)
			{
				currentItem = Item.Hurley;
				flickShooter.Shoot(shootDirection);
				currentDirection = getDirection(shootDirection);
				actionToAnimate = Action.Attack;
				currentAction = Action.Idle;
				Available = false;
			}
			else
			{
				currentAction = Action.Idle;
			}
		}
		else
		{
			currentAction = Action.Idle;
		}
	}
	
	/// <summary>
	/// Needs the cooldown to be ready and one unit of steam. It damages every "Enemy"-tagged object
	/// within attackRange*2 (5 by default) and knocks back those whose name does not start with
	/// "Tetris". The cooldown starts whenever steam is spent, even if no enemy was in range.
	/// </summary>
	public void SpinAttack()
	{
		if(canSpinAttack == true)
		{
			GameObject[] enemiesArray = GameObject.FindGameObjectsWithTag("Enemy");
			if(GetComponent<HeroSteam>().UseSteam(1) == true)
			{	
				actionToAnimate = Action.Spin;
				currentAction = Action.Spin;
				Animate();
				for(int i = 0;i < enemiesArray.Length;i++)
				{
					if(Vector3.Distance(enemiesArray[i].transform.position, transform.position) < attackRange*2)
					{
						enemiesArray[i].BroadcastMessage("TakeDamage", Damage);
						Debug.Log("Spin Attack done");
						canSpinAttack = false;
						if(!(enemiesArray[i].gameObject.name.StartsWith("Tetris")))
						{
							knockback.Knock(gameObject,enemiesArray[i]);
						}
					}
				}
				
				StartCoroutine(SpinAttackCooldown());
			}
		}
		doSpinAttack = false;
	}
	
	/// <summary>
	/// Blocks spin attacks for spinAttackCooldown seconds, 3 by default.
	/// </summary>
	private IEnumerator SpinAttackCooldown()
	{
		canSpinAttack = false;
		yield return new WaitForSeconds(spinAttackCooldown);
		canSpinAttack = true;
	}
	
	/// <summary>
	/// Maps the vector's x/y angle to eight 45-degree sectors, one centred on each heading;
	/// 57.2957795 converts radians to degrees. (1,1) gives 45°, so NE; (0,-1) gives -90°, South;
	/// (-1,0) gives 180°, West. A zero vector gives 0°, so East; NONE comes back only for NaN,
	/// which fails every comparison.
	/// </summary>
	public Direction getDirection(Vector3 theVector)
	{
		float radVector = VectorToRadian(theVector);
		float degVector = radVector * 57.2957795f;
		if(degVector >= 157.5f)
		{
			return Direction.West;
		}
		
		else if(degVector < 157.5f && degVector >= 112.5f)
		{
			return Direction.NW;
		}
		
		else if(degVector < 112.5f && degVector >= 67.5f)
		{
			return Direction.North;
		}
		
		else if(degVector < 67.5f && degVector >= 22.5f)
		{
			return Direction.NE;
		}
		
		else if(degVector < 22.5f && degVector >= -22.5f)
		{
			return Direction.East;
		}
		
		else if(degVector < -22.5f && degVector >= -67.5f)
		{
			return Direction.SE;
		}
		
		else if(degVector < -67.5f && degVector >= -112.5f)
		{
			return Direction.South;
		}
		
		else if(degVector < -112.5f && degVector >= -157.5f)
		{
			return Direction.SW;
		}
		
		else if(degVector < -157.5f)
		{
			return Direction.West;
		}

		return Direction.NONE;
	}
	
	/// <summary>
	/// Atan2 already returns values in [-π, π]; the loops keep the result within that range.
	/// </summary>
	private float VectorToRadian(Vector3 vector)
	{
		float rad = Mathf.Atan2(vector.y, vector.x);
		
		while(rad < -Mathf.PI)
		{
			rad += Mathf.PI * 2;
		}
		
		while(rad > Mathf.PI)
		{
			rad -= Mathf.PI * 2;
		}
		
		return rad;
	}
	
	/// <summary>
	/// Diagonals are normalized too, so (1,1) becomes about (0.707,0.707) and every heading has
	/// length 1; NONE stays zero.
	/// </summary>
	private Vector3 dircetionToVector(Direction theDirection)
	{
		Vector3 theVector = Vector3.zero;
		
		switch(theDirection)
		{
		case Direction.East:
			theVector = new Vector3(1,0,0);
			break;
		case Direction.NE:
			theVector = new Vector3(1,1,0);
			break;
		case Direction.North:
			theVector = new Vector3(0,1,0);
			break;
		case Direction.NW:
			theVector = new Vector3(-1,1,0);
			break;
		case Direction.West:
			theVector = new Vector3(-1,0,0);
			break;
		case Direction.SW:
			theVector = new Vector3(-1,-1,0);
			break;
		case Direction.South:
			theVector = new Vector3(0,-1,0);
			break;
		case Direction.SE:
			theVector = new Vector3(1,-1,0);
			break;
		case Direction.NONE:
			theVector = Vector3.zero;
			break;
		}
		
		theVector = Vector3.Normalize(theVector);
		return theVector;
	}
	
	/// <summary>
	/// When a sphere cast toward targetPos, with a radius three times the controller height, hits
	/// within distance, two detour points are built by turning that direction by +navAngle and
	/// -navAngle, each at distMul of the distance. A point is taken only if both legs are clear,
	/// hero to point and point to target; the positive side is tried first. If neither side is
	/// usable the angle widens by 5, from 35 to 135 over 20 blocked calls. The casts use the
	/// targetPos field, which MoveAround sets just before calling.
	/// </summary>
	void Navigate(Vector3 tarPos, float distance)
	{
		RaycastHit hit;
		
		
		CharacterController controller = GetComponent<CharacterController>();
		Vector3 rayStart = transform.position + controller.center;
		
		bool shot;
		
		shot = Physics.SphereCast(rayStart, controller.height*3, (targetPos-rayStart).normalized, out hit, distance);
		
		
		if(shot)
		{			
			
			float dist1 = 1000;
			float dist2 = 1000;
			
			tempDir1 = TestTurn(navAngle, (targetPos-rayStart).normalized);
			tempTarget1 = transform.position + (tempDir1 * (distance * distMul));
			tempDir2 = TestTurn(-navAngle, (targetPos-rayStart).normalized);
			tempTarget2 = transform.position + (tempDir2 * (distance * distMul));
			
			tempT1.transform.position = tempTarget1;
			tempT2.transform.position = tempTarget2;
			
			
			if(!Physics.SphereCast(rayStart,controller.height*3,tempTarget1-rayStart,out hit, distance*distMul))
			{
				
				if(!Physics.SphereCast(tempTarget1,controller.height*3,targetPos-tempTarget1,out hit, distance*distMul))
				{
					dist1 = (target.transform.position-tempTarget1).magnitude;
					navAngle = START_NAV_ANGLE;
					navTarget = tempTarget1;
				}
			}
			else if(!Physics.SphereCast(rayStart,controller.height*3,tempTarget2-rayStart,out hit, distance*distMul))
			{
				if(!Physics.SphereCast(tempTarget2,controller.height*3,targetPos-tempTarget2,out hit, distance*distMul))
				{
					dist2 = (target.transform.position-tempTarget2).magnitude;
					navAngle = START_NAV_ANGLE;
					navTarget = tempTarget2;
				}
			}
			else if(navAngle < 135)
			{
				navAngle+=5;
			}
		}
		else
		{
			navTarget = tarPos;
		}
	}

	/// <summary>
	/// Turns by angle degrees about the hero's forward axis; with an unrotated hero that axis is z,
	/// so the turn stays in the x/y plane.
	/// </summary>
	private Vector3 TestTurn(float angle, Vector3 theUp)
	{
		Quaternion rotation = Quaternion.AngleAxis(angle, transform.forward);
		return rotation * theUp;
	}



	/// <summary>
	/// Counts hits where the controller moved less than 0.1 while steering around obstacles. The
	/// 21st such hit resets the count, idles the hero and returns it to the frame's start position,
	/// unless it is exiting.
	/// </summary>
	void OnControllerColliderHit(ControllerColliderHit hit)
	{
		if(hit.moveLength < 0.1f)
		{
			if(target.GetComponent<Target>().followFinger == false)
			{
				if(collideCount < 20)
				{
					collideCount++;
				}
				else
				{
					collideCount = 0;
					if(currentAction != Action.Exit)
					{
						currentAction = Action.Idle;
						stopDead = true;
						transform.position = oldPos;
					}
				}
			}
		}
	}

	/// <summary>
	/// Only in levels whose name starts with "intro_bullplatform": touching any "Steam"-tagged
	/// object idles the hero and undoes the frame's movement.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{		
		if (Application.loadedLevelName.StartsWith("intro_bullplatform")) {
			GameObject[] SteamsOnLevel = GameObject.FindGameObjectsWithTag("Steam");
			if(SteamsOnLevel != null)
			{
				foreach(GameObject steam in SteamsOnLevel)
				{
					if(other.gameObject == steam.gameObject)
					{
						currentAction = Action.Idle;
						stopDead = true;
						transform.position = oldPos;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Repeats the steam push-back for every frame the hero stays inside the trigger.
	/// </summary>
	void OnTriggerStay(Collider other)
	{
		if (Application.loadedLevelName.StartsWith("intro_bullplatform")) {
			GameObject[] SteamsOnLevel = GameObject.FindGameObjectsWithTag("Steam");
			if(SteamsOnLevel != null)
			{
				foreach(GameObject steam in SteamsOnLevel)
				{
					if(other.gameObject == steam.gameObject)
					{
						currentAction = Action.Idle;
						stopDead = true;
						transform.position = oldPos;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// The ownership flag lives on Inventory, not on this component.
	/// </summary>
	private void equipSword()
	{
		currentItem = Item.Sword;
		Inventory.hasSword = true;
	}
	
	private void equipHurley()
	{
		Inventory.hasHurley = true;
	}


	/// <summary>
	/// Phases 1 to 3 each play their own clip; 0 and any other value play nothing.
	/// </summary>
	private void rhythmAttackSound(int rhythmAttackPhase)
	{
		switch(rhythmAttackPhase)
		{
		case 0: break;

		case 1: audio.PlayOneShot(rhythm1); break;
		case 2: audio.PlayOneShot(rhythm2); break;
		case 3: audio.PlayOneShot(rhythm3); break;
		}
	}
}
