using UnityEngine;
using System.Collections;


/*This script handles touching the screen. The touching moves the TARGET.
 * It also handles mouse and keyboard input, and controller input.
 */


public class Target : MonoBehaviour {
	//this is the transform that moves around
	private Transform myTransform;
	//the hero
	public GameObject hero;
	private Hero heroScript;
	//used to determine where the target is on its movements
	private RaycastHit hit;
	//the grav gun attack for ArGatlam
	private GravityGun gravGun;
	public bool gravGunning;
	//for checking double taps
	public static bool waitingForDoubleTap;
	//this is the walk target object.
	private PackedSprite walkTargetPS;
	public GameObject walkTarget;
	private Vector3 swipeStart;
	private Vector3 swipeEnd;
	private float swipeTime;
	public float maxSwipeTime;
	public float minSwipeDistance;
	//bool for checking if the touch movement is still going.
	public bool followFinger;
	//the main camera
	public Camera theCam;
	public static bool touching =false;
	private bool swiped, audiofade;
	public bool heroAlive = true;
	public float distanceToTouchKu = 2.5f;
	//if the target is able to be moved or not.
	public bool Available = true;
	//if the hero is able to do certain actions or not
	public bool canRoll = true;
	//variables for checking double taps
	private bool walktargetStart=true;
	private float tapTime = .3f;
	private float timeElapsed;
	private float firstTapTime; //used so a quick swipe doesn't cause a double tap
	private bool startCounting;
	private bool TouchedEnemy;//if the player touched an enemy. Prevents double taps during fights
	
	public float h;
	public float v;
	public float hr;
	public float vr;
	public float fire;
	public GameObject activeMovableObject;
	private int moveableIndex;
	private bool attack, interactWithObject;
	private GameObject argatTarget;

    //pc controls
    public bool controller, mouse;
    public float controllerTime, mouseTime;
		
	void Start ()
	{
		
		//grabbing the transform
		myTransform = transform;
		//making the target the same position as the hero in the beginning
		myTransform.position = hero.transform.position;
		//the swipe needs to be pretty far
		minSwipeDistance = 200.0f;
		//and fast
		maxSwipeTime = .333f;
		argatTarget = (GameObject)Instantiate(Resources.Load("ArgatlamTarget"));
		argatTarget.transform.particleSystem.enableEmission = false;

        //Defaluts to mouse control scheme
        mouse = true;
        controller = false;
	}
	
	public void Awake()
	{
		//TARGET script needs to know the camera in the scene;
		//there should only ever be one, it is a player after all.
		theCam = Camera.main;
		heroAlive = true;
		//also need the hero's hero script.
		heroScript = hero.GetComponent<Hero>();
		//getting the grav gun for holding.
		gravGun = gameObject.GetComponent<GravityGun>();
		walkTargetPS = walkTarget.GetComponent<PackedSprite>();
	}
	
	void FixedUpdate()
	{
	    
	    //when you push the attack button, Ku's attack is determined by
	    //what is near him in his line of attack
		if (attack&& hero.active)
		{
			//HACK: hero's y and x positions are off, so adjust accordingly.
			Vector3 cpos = new Vector3(hero.transform.position.x, hero.transform.position.y, 0);
			Vector3 dir = (myTransform.position - cpos).normalized;
			CharacterController charCon = hero.GetComponentInChildren<CharacterController>();
			//HACK: Ku doesn't know where he is, so use cpos instead of heroPos
            if (Physics.SphereCast(cpos-charCon.center, .5f, dir, out hit, 9)) {
				
				//Ku hit something!
				string tag = hit.collider.gameObject.tag;
				if (tag == "Enemy"){
                    myTransform.position = new Vector3(hit.point.x, hit.point.y, 0);//re-target ourselves
                    heroScript.determineAction("enemy", hit.collider.gameObject); //attack the thing!
                }
                }
		        attack=false;	
			}
        }
		
	public void Update ()
	{
	    if (!IsPaused.isPaused)
	    {
	        if (heroScript.currentAction == Hero.Action.Idle )
	        {
	            walkTargetPS.StopAnim();
	        }
	    if (Hero.heroIsActive)
	    {
            //for ipad, checks for multiple touches, and if more than one, checks for swiping
            //OR checks for input from pc/keyboard
            if (Input.multiTouchEnabled)
            {
                IpadControls();
            }
            else //pc controls
            {

                PcControls();
            }

            if (followFinger)
            {
                Vector2 tempVec2 = theCam.ScreenToWorldPoint(Input.mousePosition);
                myTransform.position = new Vector3(tempVec2.x, tempVec2.y, 0);

            }
        }

		//Audiofade on the succ, so the sound goes away after three seconds
		if(audiofade){
			audio.volume -= 0.05f;
	
			if(audio.volume < 0.05f)
			{
					audio.Stop();
					audiofade = false;
					audio.volume = 0.7f;
			}
		 }
	    }
	}

    void IpadControls()
    {
        
        //starts with not touching
        if (Input.touchCount > 0 && !new Rect(0, Screen.height/2-68, 70, 137).Contains(Input.mousePosition)) { //HACK: 68 taken from Start_js.gui.cs, they should match
            //the times for this first if statement are determined by the speed of the swipe 
            if (Input.GetTouch(0).phase == TouchPhase.Began && !Inventory.isDialogueOpen && !TouchedEnemy)
            {
                    //checks for double tap here
                    if (timeElapsed < tapTime && startCounting)
                    {
                        if (Inventory.staminaPoints >= 1 && canRoll)
                        {
                            //if double tapped will make ku roll to target
                            DoubleTap();
                            startCounting = false;
                            timeElapsed = 0f;
                        }
                        
                    }
                    else //when you've first touched, begin counting for double tap or swipe
                    {
                        // firstTapTime accumulates for the whole press and is reset on release; it
                        // separates a short tap from a held press or a slow swipe.
                        firstTapTime += Time.deltaTime;
                        // Clearing startCounting and timeElapsed here means a new press that is
                        // too late for a double tap starts the sequence fresh instead of carrying
                        // old time forward.
                        startCounting = false; //if there was a touch this doesn't count towards the double tap time elapsed
                        timeElapsed = 0f;
                        swipeStart = Input.GetTouch(0).position;
                        swipeTime = Time.time; //swipetime so we can see how long it took you to swipe
                        //moves target when touched, and moves ku
                        oneFingerTouch(false);
                        
                    }
            }
            else if (Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(0).phase == TouchPhase.Stationary)
            {
                firstTapTime += Time.deltaTime;
                
                touching = true;
                
                //for moving around while still touching
                touchHeld();
                
            }
            else if (Input.GetTouch(0).phase == TouchPhase.Began || Input.GetTouch(0).tapCount == 1)
            {
                firstTapTime += Time.deltaTime;
                //allows ku to be moved
                oneFingerTouch(false);
               
            }
            else if (Input.GetTouch(0).phase == TouchPhase.Ended && gravGunning)
            {
                Debug.Log("Touch Phase ended & grav gunning");
                gravGunning = false;
                gravGun.Deactivate();
                heroScript.moveComplete();
            }
            
            // Runs independently of the chain above so release bookkeeping happens even when the
            // grav gun branch already handled Ended.
            if (Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                Debug.Log("Touch Phase ended");
                swipeEnd = Input.GetTouch(0).position;
                // swipeTime held the press start time; after this line it holds the press duration
                // in seconds, compared against maxSwipeTime.
                swipeTime = Time.time - swipeTime;
                touching = false;
                walktargetStart = true;
                followFinger = false;
                canRoll = true;
                //checks to see if a swipe has been made
                if (!gravGunning)
                    swiped = checkSwipe();

                //when you let go
                if (firstTapTime < .2f)
                {
                    startCounting = true;
                }
                
                firstTapTime = 0f;
            }
        }
        else if(gravGunning && Input.touchCount == 0)
        {
            gravGunning = false;
            gravGun.Deactivate();
            heroScript.moveComplete();
        }
        //makes ku do the swipe 
        if (swiped)
        {
            // Screen-space direction from press to release; with swipeStart (100,100) and swipeEnd
            // (400,100) the hero swipes along (1,0,0).
            Vector3 dir = (swipeEnd - swipeStart).normalized;
            heroScript.Swipe(dir);
            swiped = false;
        }
        //counts while you aren't swiping.
        if (startCounting)
            timeElapsed += Time.deltaTime;
	}

    void PcControls()
    {
        //checks whether controller or mouse are currently in use
        isControlerInput();
        isMouseKeyboard();

        //for use of the mouse & keyboard
        if (mouse)
        {
            Screen.showCursor = true;
            //bool to say you want the target to appear
            if (hero.GetComponent<Hero>().Available)
            {
                
                //double click to get ku to rolll to target
                //with pc the double tap is different - right click - boy is that confusing!
                if (Input.GetButtonDown("Fire2") || (Input.GetButton("Fire1") && Input.GetButtonDown("Fire2")))
                {
                    
                    if (Inventory.staminaPoints >= 1)
                    {
                        DoubleTap();
                    }
                    
                }
            }

            //mouse right mouse button is now push.
            if (Input.GetButtonDown("Fire3"))
            {
                // ScreenToWorldPoint with depth 0 returns a point on the camera's own plane; only
                // x and y are kept so the swipe direction is flat.
                Vector3 wantedTarget = UnityEngine.Camera.allCameras[0].ScreenToWorldPoint
                    (new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
                wantedTarget = new Vector3(wantedTarget.x, wantedTarget.y, 0);
                Vector3 dir = (wantedTarget - new Vector3(hero.transform.position.x, hero.transform.position.y, 0)).normalized;
                heroScript.Swipe(dir);

            }

            // Same left-edge rectangle as the touch path so clicks on it do not move the target.
            if (Input.GetButtonDown("Fire1") && !gravGunning && !new Rect(0, Screen.height / 2 - 68, 70, 137).Contains(Input.mousePosition))
            {
                        swipeStart = Input.mousePosition;

                        swipeTime = Time.time; //swipetime so we can see how long it took you to swipe
                        //moves target when touched, and moves ku
                        oneFingerTouch(false);
            }
            else if (gravGunning && Input.GetButton("Fire1") && fire == 0)
            {

                gravityGunActive();

            }
            else if (gravGunning && Input.GetButtonUp("Fire1"))
            {
                Debug.Log("trying to stop audio in tgrav getbutton");
                audiofade = true;
                gravGunning = false;
                gravGun.Deactivate();
                heroScript.moveComplete();
            }
            else if (Input.GetButton("Fire1") && !Input.GetButtonUp("Fire1"))
            {

                touching = true;
                //for moving around while still touching
                touchHeld();
            }
            else if (Input.GetButtonUp("Fire1"))
            {

                swipeEnd = Input.mousePosition;
                swipeTime = Time.time - swipeTime;

                //checks to see if a swipe has been made
                if (!gravGunning)
                    swiped = checkSwipe();
                canRoll = true;
                audiofade = true;

            }
            else
            {
                walktargetStart = true;
                touching = false;
                followFinger = false;

            }
            //makes ku do the swipe 
            if (swiped)
            {
                Vector3 dir = (swipeEnd - swipeStart).normalized;
                heroScript.Swipe(dir);
                swiped = false;
            }
        }
        //controller mode
        else if (controller)
        {
            Screen.showCursor = false;
            h = Input.GetAxis("Horizontal");
            v = Input.GetAxis("Vertical");
            hr = Input.GetAxis("HorizontalR");
            vr = Input.GetAxis("VerticalR");
            fire = Input.GetAxis("Trigger");

            //holding Gravity gun mode and interacting with a movable object
            if (gravGunning && fire < 0 && activeMovableObject != null)
            {
                GameObject[] moveableObjects = GameObject.FindGameObjectsWithTag("Movable");

                if (moveableObjects.Length > 0)
                {
                    // NextMoveableObject steps the index down and PreviousMoveableObject steps it
                    // up; the names are opposite to the direction of travel.
                    if (Input.GetButtonDown("NextMoveableObject"))
                    {
                        //cycle backwards through gravitable stuff
                        moveableIndex--;
                        // Wraps the index so it stays in 0..Length-1 before ChangeObject reads the
                        // array.
                        if (moveableIndex < 0)
                        {
                            moveableIndex = moveableObjects.Length - 1;
                        }
                        ChangeObject(false);
                    }
                    else if (Input.GetButtonDown("PreviousMoveableObject"))
                    {
                        //cycle gravitable stuff
                        moveableIndex++;
                        if (moveableIndex >= moveableObjects.Length)
                        {
                            moveableIndex = 0;
                        }
                        ChangeObject(true);
                    }
                    ControllerGravityGunActive();
                }
            } //disabling grav gun mode
            else if (gravGunning && fire == 0 && !Input.GetButton("Fire1"))
            {
                Debug.Log("trying to stop audio in tgrav getbutton");
                audiofade = true;
                gravGunning = false;
                gravGun.Deactivate();
                heroScript.moveComplete();
                activeMovableObject = null;
                argatTarget.transform.particleSystem.enableEmission = false;
            }
            else if (fire < 0 && !gravGunning)
            {//starting grav gun
                gravGunning = true;
                // Only movable objects closer than 100 world units to the hero can be picked; if
                // none is, activeMovableObject stays null and nothing is grabbed.
                float distance = 100f;
                GameObject[] moveableObjects = GameObject.FindGameObjectsWithTag("Movable");

                //find which object is currently closest to ku in the viewport
                for (int i = 0; i < moveableObjects.Length; i++)
                {
                    Vector3 objectPos = new Vector3(moveableObjects[i].transform.position.x, moveableObjects[i].transform.position.y, 0);
                    var viewPortPoint = Camera.mainCamera.WorldToViewportPoint(objectPos);

                    //objects within the viewport
                    if (viewPortPoint.x > 0 && viewPortPoint.x < 1 && viewPortPoint.y > 0 && viewPortPoint.y < 1)
                    {
                        //getting the range from ku to object
                        float checkDist = Vector3.Distance(hero.transform.position, moveableObjects[i].transform.position);
                        //checking to see if this object is closer then other objects found so far.
                        if (checkDist < distance)
                        {
                            activeMovableObject = moveableObjects[i];
                            distance = checkDist;
                        }
                    }
                }

                //everything i do below is similair to oneFingerTouch
                //only instead doing this heavy this is done as thouch the trigger happens
                //anywhere inside the view port.

                if (activeMovableObject != null)
                {
                    
                    //target will find the cloesest object to activate and will spawn
                    //on the object. Ku's gravgun must know which object the target found
                    //so the transform can be given to the script responsible for
                    //holding object.
                    myTransform.position = new Vector3(activeMovableObject.transform.position.x, activeMovableObject.transform.position.y, 0);
                    //telling that action is determined as the target is set
                    heroScript.determineAction("moveObject", activeMovableObject);
                    //transform given to gravgun script
                    gravGun.Activate(gameObject, activeMovableObject);
                    gravGunning = true;
                    //animation that shows ku going through his motion to start grav gun.
                    heroScript.SetActioToAnimate(Hero.Action.MoveObject);

                    argatTarget.transform.particleSystem.enableEmission = true;

                    //Get the depth of the boss in line with argatlam
                    float thwompDepth = activeMovableObject.GetComponentInChildren<MeshRenderer>().transform.position.z;
                    //NOTE: There's some hackiness going on here because some things that we grab are our children (FBX) 
                    //which finds the boss in 3d Depth (which we don't care about in 3D), instead of going out in the x&y 
                    //of the parent's location where the child is at. 
                    if (activeMovableObject.transform.name.StartsWith("Thwomp"))
                    {
                        // For names starting with Thwomp the child mesh depth is replaced by a
                        // fixed -250 so the marker lands at a usable depth.
                        thwompDepth = -250f;
                    }
                    // The marker sits 0.5 units in front of the object's depth so it is drawn over
                    // it.
                    argatTarget.transform.position = new Vector3(activeMovableObject.transform.position.x, activeMovableObject.transform.position.y, thwompDepth - .5f);
                }
            }
            else if (Input.GetButtonUp("Fire2"))
            {
                canRoll = true;
            }
            else
            {
                walktargetStart = true;
                touching = false;
                followFinger = false;
            }


            //the right thumbstick swipes
            if (hr != 0 || vr != 0)
            {
                //swipes
                Vector3 dir = (new Vector3(hr, vr, 0)).normalized;
                heroScript.Swipe(dir);
            }

            //"interact" is placed with this Button Y controller key due to the Discription menu
            if (Input.GetButtonDown("Fire3"))
            {
                interactWithObject = true;
            }

            //begin the meelee attack sequence, and gaurd can be done
            if (Input.GetButtonDown("Attack"))
            {
                //get ku to attack!
                if (heroAlive)
                {
                    attack = true;
                }
                else //if ku doesn't have health, clicking attack will restart the level
                    ReloadLevel();
            }
            else if (Input.GetButtonDown("Fire2") && Inventory.staminaPoints >= 1)
            {
                //roll animation for controllers
                ControllerRoll();

            }
            else if(h != 0 || v !=0)
            {
                //moving horizontally
                
                if (canRoll)
                {
                   
                    // Stick movement is ignored during an attack or roll so those actions are not
                    // cut short by a new target.
                    if (heroScript.currentAction != Hero.Action.Attack && heroScript.currentAction != Hero.Action.Roll)
                    {
                        //moving ku
                        if (fire > 0)
                        {
                            //if the trigger is pressed then ku moves two times the normal speed
                            //used for vertical movements in ku is swimming (or swim rolling in our case)
                            myTransform.position = new Vector3(hero.transform.position.x + (h * 2), hero.transform.position.y + (v * 2), 0);
                            heroScript.CurrentDirection = heroScript.getDirection((myTransform.position - hero.transform.position).normalized);
                            
                        }
                        else if (fire == 0)//horizontal is normal controller
                        {
                            myTransform.position = new Vector3(hero.transform.position.x + h, hero.transform.position.y + v, 0);
                            // Normal walking cancels any pending rhythm attack before the ground
                            // action.
                            if (heroScript.canRhythmAttack)
                            {
                                heroScript.canRhythmAttack = false;
                                heroScript.rhythmAttacking = false;
                            }
                            heroScript.determineAction("ground", null);
                        }
                    }
                }
            }
            
            
        }

        //checking to see if interacting with the object
        if (interactWithObject)
        {
            GameObject[] interactObjects = GameObject.FindGameObjectsWithTag("Interactive");
            // Compared against sqrMagnitude, so 20 means a radius of about 4.47 units. Each closer
            // object found calls determineAction again, so the last call is the nearest one.
            float distance = 20f;
            for (int i = 0; i < interactObjects.Length; i++)
            {
                Vector3 tarPos = new Vector3(interactObjects[i].transform.position.x, interactObjects[i].transform.position.y, 0);
                // hero.transform.position keeps its z while tarPos has z 0, so any depth gap
                // between them adds to this distance.
                float targetWorldDistance = (tarPos - hero.transform.position).sqrMagnitude;

                if (targetWorldDistance < distance)
                {
                    distance = targetWorldDistance;
                    heroScript.determineAction("interact", interactObjects[i].gameObject);
                }
            }
            interactWithObject = false;
        }

    }

    
	
	//we check for a double tap by counting from one tap to another, if it is quick enough
	//it is a double tap.
	IEnumerator  CheckForDoubleTap ( float timeToCheck   )
	{
		waitingForDoubleTap = true;
		yield return new WaitForSeconds(timeToCheck);
		waitingForDoubleTap = false;
	}
	
	//if the target is available like normal when you have avaible target and is actvie
	//then you can roll if double tapped.
	void DoubleTap( )
	{
		if (Inventory.hasSword && canRoll)
		{		
			//stops the hero moveing after the target is placed.
			hero.BroadcastMessage( "StopMoving" );
			//the target point is to where it is needed to go
			Ray ray = UnityEngine.Camera.allCameras[0].ScreenPointToRay(Input.mousePosition);
			// The raycast result is not checked; on a miss hit keeps the values from the previous
			// cast, so the target can land on an old point.
			Physics.Raycast(ray,out hit, 10000);
			myTransform.position = new Vector3(hit.point.x, hit.point.y, 0);
			//now the heroscript activates the roll direction is in the direction ku has to go.
			Vector3 dir= myTransform.position - hero.transform.position;
			heroScript.ActivateRoll(dir);
			// canRoll stays false until a release, a Fire2 release or CanRoll sets it again, so
			// one press gives one roll.
			canRoll = false;
		}
	}
	
	void ControllerRoll( )
	{
		if (Inventory.hasSword && canRoll)
		{		
			//stops the hero moveing after the target is placed.
			hero.BroadcastMessage( "StopMoving" );
			//the target point is to where it is needed to go
			Ray ray = UnityEngine.Camera.allCameras[0].ScreenPointToRay(Input.mousePosition);
			Physics.Raycast(ray,out hit, 10000);
			//now the heroscript activates the roll direction is in the direction ku has to go.
			
			Vector3 dir= heroScript.moveVector;
			heroScript.ActivateRoll(dir);
			canRoll = false;
		}
	}
	
	public void noTouch()
	{
	}
	//first touch to move ku
	public void oneFingerTouch(bool notHero)
	{	
	    if (heroAlive)
		{
           
            hit.Equals(null);
            Ray ray = UnityEngine.Camera.allCameras[0].ScreenPointToRay(Input.mousePosition);
            // The thin sphere cast only decides whether anything was touched; SphereCastAll then
            // picks what to focus by tag priority.
            if (Physics.SphereCast(ray, 1f, out hit, 10000))
            {
                RaycastHit[] hits =  Physics.SphereCastAll(ray, 1f, 10000);
			    string tag = hit.collider.gameObject.tag;
                if (tag != "Movable")
                {
                    // Enemy, Movable, Interactive and Exit stop at the first match in hit order.
                    // Targetable or Untagged only replace hit and keep searching, so a later
                    // higher-priority hit still wins.
                    for (int i = 0; i < hits.Length; i++)
                    {
                        if (hits[i].transform.tag == "Enemy")
                        {
                            hit = hits[i];
                            tag = hits[i].transform.tag;
                            break;
                        }
                        if (hits[i].transform.tag == "Movable")
                        {
                            hit = hits[i];
                            tag = hits[i].transform.tag;
                            break;
                        } if (hits[i].transform.tag == "Interactive")
                        {
                            // A health bottle is skipped while health is full, so the touch falls
                            // through to what is behind it.
                            if (hits[i].transform.name == "HealthBottleCollider" && HealthLevel.kuHealth == HealthLevel.maxHealth)
                                continue; //prevents Ku from focusing an already-full health bottle
                            hit = hits[i];
                            tag = hits[i].transform.tag;
                            break;
                        }
                        if (hits[i].transform.tag == "Exit")
                        {
                            hit = hits[i];
                            tag = hits[i].transform.tag;
                            break;
                        }
                        if (hits[i].transform.tag == "Targetable" || hits[i].transform.tag == "Untagged")
                        {
                            hit = hits[i];
                            tag = hits[i].transform.tag;
                        }
                    }
                }

	    // Reset on every touch so only the latest touch decides whether new Began phases are
	    // ignored during a fight.
	    TouchedEnemy = false;
			if (tag == "Enemy")
			{
			    TouchedEnemy = true;
			    myTransform.position = new Vector3(hit.point.x, hit.point.y, 0);
                heroScript.determineAction("enemy", hit.collider.gameObject);
			}
			else if (tag == "Targetable" || tag == "Untagged")
			{
				//there is no need for roll here.
				if (heroScript.canRhythmAttack)
				{
					heroScript.canRhythmAttack = false;
					heroScript.rhythmAttacking = false;
				}

			    // walktargetStart gates the Appear animation to once per press; walkTargetIcon
			    // clears it after 0.3 s and release sets it again.
			    if (walktargetStart)
			    {
                    walkTargetPS.DoAnim("Appear");
                    StartCoroutine("walkTargetIcon");
			    }
			    
			    

			    followFinger = true;
			    heroScript.determineAction("ground", null);
			}
                //moving the kyoopy for open exit way is the "clearing of the object"
			else if (tag == "Exit")
			{
				//hero movement
				followFinger = true;
				myTransform.position = new Vector3(hit.point.x, hit.point.y, 0);
				heroScript.determineAction("exit", hit.collider.gameObject);
					
			}
            //Check to see if your focused on an interactive object
			else if (tag == "Interactive")
			{
				//hero movement
				followFinger = true;
				myTransform.position = new Vector3(hit.point.x, hit.point.y, 0);
				heroScript.determineAction("interact", hit.collider.gameObject);
                
				
			}
            //if the touch aim was pointed towards a moable object
			//gravity gun should be activated.
            else if (tag == "Movable")
			{
                
				myTransform.position = new Vector3(hit.point.x, hit.point.y, 0);
				followFinger = true;
				heroScript.determineAction("moveObject", hit.collider.gameObject);
				
				gravGun.Activate(gameObject,hit.collider.gameObject);
				// Setting gravGunning routes later frames to the grav gun branches rather than
				// touchHeld.
				gravGunning = true;
			}
			//if all else fails it assumes you wanted to just move there
			else
			{
                heroScript.determineAction("held", null);
			}
		}
		}
		else
		{
			//if the hero isn't alive and you press any thing, it will count as a reset
			ReloadLevel();
		}
	}
	
	IEnumerator walkTargetIcon() {
		// Gives Appear 0.3 s to play before switching to Idle and blocking further Appear calls
		// this press.
		yield return new WaitForSeconds(.3f);
        walkTargetPS.DoAnim("Idle");
        walktargetStart = false;
	}
	
	//moving the target while holding the trigger.
	void touchHeld()
	{	
		if (heroAlive)
		{
            hit.Equals(null);
            Ray ray = UnityEngine.Camera.allCameras[0].ScreenPointToRay(Input.mousePosition);
            Debug.DrawRay(ray.origin, ray.direction * 10f, Color.yellow);
            if (Physics.Raycast(ray, out hit, 10000))
            {
			    string tag = hit.collider.gameObject.tag;
			    
			
			    // Only dragging over Targetable ground turns following on again; other surfaces
			    // leave followFinger unchanged.
			    if (tag == "Targetable" && Hero.heroIsActive)
			    {
			        if (!followFinger)
			        {
			            followFinger = true;
			        }
			    }
            }}
		
	} 
	//moving ku with the mouse at the beggining of the gravity gun ability
	void gravityGunActive()
	{
		//target is now on the ground
        hit.Equals(null);
        Ray ray = UnityEngine.Camera.allCameras[0].ScreenPointToRay(Input.mousePosition);
        if (Physics.Raycast(ray, out hit, 10000))
        {
		myTransform.position = new Vector3(hit.point.x, hit.point.y, 0);
        }

	}

	void ControllerGravityGunActive()
	{
		// only works if the controller has a valid movable item
		if (activeMovableObject != null)
		{
			//move the target around
			myTransform.Translate(new Vector3( h,  v, 0 ) * Time.deltaTime * 5);

			// Viewport (0,0) and (1,1) are the screen corners, so these four values bound the
			// visible world area in x and y.
			float xLeftClamp = UnityEngine.Camera.mainCamera.ViewportToWorldPoint(new Vector3(0,0,0)).x;
			float xRightClamp = UnityEngine.Camera.mainCamera.ViewportToWorldPoint(new Vector3(1,0,0)).x;

			float yTopClamp = UnityEngine.Camera.mainCamera.ViewportToWorldPoint(new Vector3(0,1,0)).y;
			float yBottomClamp = UnityEngine.Camera.mainCamera.ViewportToWorldPoint(new Vector3(0,0,0)).y;
			//now I need to clamp the target to the screen.
			myTransform.position = new Vector3(Mathf.Clamp(myTransform.position.x, xLeftClamp, xRightClamp), Mathf.Clamp(myTransform.position.y, yBottomClamp, yTopClamp), 0.0f);
			
			//movables controlled
				//forcing the movables position to be at the target's hit point
			activeMovableObject.transform.position = myTransform.position;
				//Get the depth of the boss in line with argatlam
			float thwompDepth = activeMovableObject.GetComponentInChildren<MeshRenderer>().transform.position.z;
			//NOTE: There's some hackiness going on here because some things that we grab are our children (FBX) 
			//which finds the boss in 3d Depth (which we don't care about in 3D), instead of going out in the x&y 
			//of the parent's location where the child is at. 
			if (activeMovableObject.transform.name.StartsWith("Thwomp"))
			{
				thwompDepth = -250f;
			}

			argatTarget.transform.position = new Vector3(activeMovableObject.transform.position.x, activeMovableObject.transform.position.y, thwompDepth-.5f);
		
		}
	}

	//for controller, to make movable objects less annoying to control.
	private void ChangeObject(bool forwards)
	{
		GameObject[] moveableObjects = GameObject.FindGameObjectsWithTag("Movable");
		//This whole thing within this function basically does the same as oneFingerTouch
		Vector3 objectPos = new Vector3(moveableObjects[moveableIndex].transform.position.x, moveableObjects[moveableIndex].transform.position.y, 0);
		var viewPortPoint = Camera.mainCamera.WorldToViewportPoint(objectPos);
		
		// The held object ends the search too, so with no other in view the cycle comes back to it.
		if (moveableObjects[moveableIndex] == activeMovableObject || (viewPortPoint.x > 0 && viewPortPoint.x < 1 && viewPortPoint.y > 0 && viewPortPoint.y < 1))
		{
			myTransform.position = new Vector3(moveableObjects[moveableIndex].transform.position.x, moveableObjects[moveableIndex].transform.position.y, 0);
			heroScript.determineAction("moveObject", moveableObjects[moveableIndex]);
			gravGun.Activate(gameObject, moveableObjects[moveableIndex]);
			activeMovableObject = moveableObjects[moveableIndex];
			gravGunning = true;
			heroScript.SetActioToAnimate(Hero.Action.MoveObject);
			if (walktargetStart)
			{
                walkTargetPS.DoAnim("Appear");
                StartCoroutine("walkTargetIcon");
			}
		}
		else if (forwards)
		{
			moveableIndex ++;
			if (moveableIndex >= moveableObjects.Length)
			{
				moveableIndex = 0;
			}
			ChangeObject(true);
		}
		else
		{
			moveableIndex--;
			if (moveableIndex < 0)
			{
				moveableIndex = moveableObjects.Length - 1;
			}
			ChangeObject(false);
		}
	}

	private void HeroDied()
	{
		heroAlive = false;
		
		// Puts the target on whatever the mouse ray hits at the moment of death.
		gravityGunActive();
	}
	private void ReloadLevel()
	{
		// Health is restored before the save and load messages so they see a full value.
		HealthLevel.kuHealth = HealthLevel.maxHealth;
		GameObject gameManager = GameObject.FindGameObjectWithTag("GameManager");
		GameObject ExitLevel = GameObject.FindGameObjectWithTag("Exit");
		if (ExitLevel != null)
		{
			ExitLevel.BroadcastMessage("SaveTheGame");
		}
		if (gameManager != null)
		{
            Debug.Log("ah here");
			gameManager.BroadcastMessage("Load");
		}
		// Reloads the scene that is currently open, discarding its state after the save and load
		// messages have run.
		Application.LoadLevel(Application.loadedLevel);
	}
	//for checking wether you want to roll instead of move in a direction
	private bool checkSwipe()
	{
		float distance = Vector2.Distance(new Vector2(swipeStart.x, swipeStart.y), new Vector2(swipeEnd.x, swipeEnd.y));
		// Both limits must hold: at least minSwipeDistance pixels (200) in at most maxSwipeTime
		// seconds (0.333). A 250 px drag in 0.2 s is a swipe; the same drag in 0.5 s is not.
		if (distance >= minSwipeDistance && swipeTime <= maxSwipeTime)
		{
			return true;
		}
		else
		{
			//they can keep trying till they wear us down.
			return false;
		}
	}
    // When an object is thrown, the CanRoll boolean is enabled, meaning you are able to roll
    public void CanRoll()
    {
        canRoll = true;
        // Following is switched on so the hero resumes tracking the pointer after a throw.
        followFinger = true;
    }

    //detecting input from mouse and keyboard
    private void isMouseKeyboard() {
    if (Input.GetAxis("Mouse X") != 0 || Input.GetAxis("Mouse Y") != 0)
		{
			mouse = true;
			controller = false;
			mouseTime = Time.time;

		}
    }

    private void isControlerInput()
    {
        // With no joystick connected controller mode is turned off, but mouse is not set; it only
        // becomes true when the mouse moves.
        if (Input.GetJoystickNames().Length > 0)
        {
            //contoller buttons
            if (Input.GetKey(KeyCode.JoystickButton0) || Input.GetKey(KeyCode.JoystickButton1) || Input.GetKey(KeyCode.JoystickButton2) ||
                Input.GetKey(KeyCode.JoystickButton3) || Input.GetKey(KeyCode.JoystickButton4) || Input.GetKey(KeyCode.JoystickButton5) ||
                Input.GetKey(KeyCode.JoystickButton6) || Input.GetKey(KeyCode.JoystickButton7) || Input.GetKey(KeyCode.JoystickButton8) ||
                Input.GetKey(KeyCode.JoystickButton9) || Input.GetKey(KeyCode.JoystickButton10) || Input.GetKey(KeyCode.JoystickButton11) ||
                Input.GetKey(KeyCode.JoystickButton12) || Input.GetKey(KeyCode.JoystickButton13) || Input.GetKey(KeyCode.JoystickButton14) ||
                Input.GetKey(KeyCode.JoystickButton15) || Input.GetKey(KeyCode.JoystickButton16) || Input.GetKey(KeyCode.JoystickButton17) ||
                Input.GetKey(KeyCode.JoystickButton18) || Input.GetKey(KeyCode.JoystickButton19))
            {
                controller = true;
                mouse = false;
                controllerTime = Time.time;
            }//Joystick axes
            // Any non-zero stick or trigger axis also switches to controller mode. Keyboard keys
            // mapped to these axes trigger this as well.
            if (Input.GetAxis("Horizontal") != 0 || Input.GetAxis("Vertical") != 0 || Input.GetAxis("HorizontalR") != 0 ||
                Input.GetAxis("VerticalR") != 0 || Input.GetAxis("Trigger") != 0)
            {
                controller = true;
                mouse = false;
                controllerTime = Time.time;
            }
        }
        else
        {
            controller = false;
        }
    }

}
