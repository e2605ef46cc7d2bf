/*
 * A boss state machine in which Update runs one handler each frame, chosen by currentAction. It
 * rises into place (WakeUp) and then pauses (Idle). Moving picks a wrist that still has health and
 * strafes until that wrist is over the hero. The fist then rises (ReadyingAttack), slams down
 * (Attacking) and waits in Nothing while FinishedAttack counts down. BringFistBackUp raises it
 * again and the cycle returns to Idle. TakeDamage counts down the boss's own health, regenerates
 * both wrists at 6 and 3, and on reaching zero switches to Dead and starts the EndSequence object.
 */
using UnityEngine;
using System.Collections;

public class FirBolg : Entity {

	public enum Action
	{
		Idle,
		ReadyingAttack,
		Attacking,
		Moving,
		BringFistBackUp,
		Dead,
		WakeUp,
		Nothing
	}

	public float
		hitYPos = -5, // The Y destination of a fist when attacking
		readyYPos = 5; // The position of the fist while preparing to attack
	
	// Speeds
	public float
		attackSpeed = 20,
		readySpeed = 1,
		idleTime = .5f,
		waitAfterAttack = 2;
	
	public Action currentAction; // Current action
	public GameObject
		body,
		leftShoulder,
		rightShoulder,
		leftWrist,
		rightWrist,
		leftFist,
		rightFist,
		activeFist,
		defensiveFist;
	
	/// <summary>
	/// Sign of the AvoidPlayer strafe; Moving flips it on every frame in which both wrists are at
	/// zero health.
	/// </summary>
	int direction = 1;
	
	GameObject hero;
	public float
		defaultFistY, // The "Up" position of a fist
		defaultBodyYPos;

	public Vector3 defensivePos;
	/// <summary>
	/// Local position of the defensive fist, saved by Block and written back by UnBlock, or by
	/// TakeDamage on death.
	/// </summary>
	Vector3 originalPos;
	/// <summary>
	/// WakeUp rises until Y reaches this and then snaps the whole boss here.
	/// </summary>
	Vector3 startPos = new Vector3(13.32114f,3.670868f, 0f);
	
	float idlingTime;
	
	string whichFist;
	
	/// <summary>
	/// Maximum XY distance from the landing fist to the hero for a hit to count; Z is ignored.
	/// </summary>
	public float damageDistance;
	public int 
		startHealth,
		health;
	void Start()
	{
		particleSystem.transform.Translate(Vector3.right);
		
		health = startHealth;
		// The resting heights taken here are the targets that BringFistBackUp and Idle return to.
		defaultFistY = leftWrist.transform.localPosition.y;
		defaultBodyYPos = body.transform.position.y;
		hero = GameObject.FindGameObjectWithTag("Hero");
		currentAction = Action.WakeUp;
		idlingTime = 0;
	}
	
	// Run the boss's current action
	void Update() 
	{
		// Do current boss action
		Actions(currentAction);
	}

	
	// Run boss's Actions
	void Actions(Action action)
	{
		// Action.Nothing has no case, so the boss stays still while FinishedAttack is waiting.
		switch (action)
		{
			#region WakeUp
			case Action.WakeUp:
				WakeUp();
				break;
			#endregion
			#region Attacking
			case Action.Attacking:
				Attacking();
				break;
			#endregion
			#region Idle
			case Action.Idle:
				Idle();
				break;
			#endregion
			#region Moving
			case Action.Moving:
				Moving();
				break;
			#endregion
			#region ReadyingAttack
			case Action.ReadyingAttack:
				// Strafing continues while the fist rises, so the boss keeps lining the rising fist
				// up with the hero until it reaches readyYPos.
				lineUpFist(activeFist, activeFist == leftWrist ? "right" : "left");
				ReadyingAttack();
				break;
			#endregion
			#region BringFistBackUp
			case Action.BringFistBackUp:
				BringFistBackUp();
				break;
			#endregion
			#region Dead
			case Action.Dead:
				DoDead();
				break;
			#endregion
		}
	}

	void WakeUp()
	{
		transform.Translate(Vector3.up * Time.deltaTime * speed);
		if(transform.position.y >= startPos.y)
		{
			transform.position = startPos;
			// Sets only the shoulders' world Z to 0 and leaves X and Y as they are.
			leftShoulder.transform.position = new Vector3(leftShoulder.transform.position.x, leftShoulder.transform.position.y , 0f);
			rightShoulder.transform.position = new Vector3(rightShoulder.transform.position.x, rightShoulder.transform.position.y , 0f);
			
			currentAction = Action.Idle;
		}
	}

	void lineUpFist(GameObject fist, string side)
	{
							// The hero's position in the fist's local space; its X sign tells
							// which way the fist must move to be above the hero.
							Vector3 heroVector =  fist.transform.InverseTransformPoint(hero.transform.position);
							

						// A dead zone of ±0.075 local units. For example, with side "right" a hero
						// X of 0.2 calls Strafe(+deltaTime), while side "left" reverses the sign.
						if(heroVector.x > .075f)
						{
							if(side == "left")
								Strafe(-Time.deltaTime);
							else if(side == "right")
								Strafe(Time.deltaTime);
						}
						else if(heroVector.x < -.075f)
						{
							if(side == "left")
								Strafe(Time.deltaTime);
							else if(side == "right")
								Strafe(-Time.deltaTime);
						}
						else
						{
							// Bobbing stays off from the moment the fist is lined up until
							// BringFistBackUp turns it back on.
							BobUpAndDown bob = this.gameObject.GetComponent<BobUpAndDown>();
							bob.enabled = false;
							
							currentAction = Action.ReadyingAttack;
							activeFist = fist;
						}
	
	}


	void Idle()
	{	
		if(idlingTime < idleTime)
		{
			idlingTime += Time.deltaTime;
		}
		else
		{
			idlingTime = 0;	
			currentAction = Action.Moving;
		}
		
		// Body Y is forced back to its start height every idle frame, which undoes the dip from
		// the last attack.
		body.transform.localPosition = new Vector3(body.transform.localPosition.x, defaultBodyYPos, body.transform.localPosition.z);
	}
	
	
	// Face the player
	public void Moving()
	{
		
		FirBolgWrist leftFistScript = leftFist.GetComponent<FirBolgWrist>();
		FirBolgWrist rightFistScript = rightFist.GetComponent<FirBolgWrist>();
		
		// "right" and "left" pick a preferred wrist and anything else picks one at random. If the
		// preferred wrist has no health, the other one is used with the side string swapped.
		string relation = FindObjectRelative(hero.transform);
						
		// This runs every frame, so a new AvoidPlayer coroutine starts each frame with the
		// opposite sign from the last one.
		if(leftFistScript.health <= 0 && rightFistScript.health <= 0)
		{
			direction *= -1;
			
			StartCoroutine("AvoidPlayer", direction);
			
		}
		else
		{
		
		
		
					//LEFT WRIST
				if(relation == "right")
				{
					if(leftFistScript.health > 0)
					{
						
						lineUpFist(leftWrist, relation);
					
						if(rightFistScript.health > 0)
						{
							// The wrist that is not attacking becomes the defensive fist only
							// while it still has health.
							defensiveFist = rightWrist;
						}
						else
						{
							defensiveFist = null;
						}
						
						
						
					}
					else
					{
						if(rightFistScript.health > 0)
						{
							lineUpFist(rightWrist, "left");
							
							if(leftFistScript.health > 0)
							{
								defensiveFist = leftWrist;
							}
							else
							{
								defensiveFist = null;
							}
							
							
						}
					}
					
				}
				//RIGHT WRIST
				else if(relation == "left")
				{
					if(rightFistScript.health > 0)
					{
						lineUpFist(rightWrist, relation);
						
						if(leftFistScript.health > 0)
						{
							defensiveFist = leftWrist;
						}
						else
						{
							defensiveFist = null;
						}
						
						
					}
					else
					{
						if(leftFistScript.health > 0)
						{
							lineUpFist(leftWrist, "right");
							
							if(rightFistScript.health > 0)
							{
								defensiveFist = rightWrist;
							}
							else
							{
								defensiveFist = null;
							}
							
							
						}
					}
				}
				//RANDOM
				else
				{
					// The integer Range excludes its upper bound, so this gives 0 or 1.
					int randomFist = Random.Range(0,2);
					
					//LEFT
					if(randomFist == 0)
					{
						if(leftFistScript.health > 0)
						{
							lineUpFist(leftWrist, "right");
							
							if(rightFistScript.health > 0)
							{
								defensiveFist = rightWrist;
							}
							else
							{
								defensiveFist = null;
							}
							
							
						}
						else
						{
							if(rightFistScript.health > 0)
							{
								lineUpFist(rightWrist, "left");
								
								if(leftFistScript.health > 0)
								{
									defensiveFist = leftWrist;
								}
								else
								{
									defensiveFist = null;
								}
								
								
							}
						}
						
					}
					else if(randomFist == 1)
					{
						if(rightFistScript.health > 0)
						{
							lineUpFist(rightWrist, "left");
							
							if(leftFistScript.health > 0)
							{
								defensiveFist = leftWrist;
							}
							else
							{
								defensiveFist = null;
							}
							
							
						}
						else
						{
							if(leftFistScript.health > 0)
							{
								lineUpFist(leftWrist, "right");
								
								if(rightFistScript.health > 0)
								{
									defensiveFist = rightWrist;
								}
								else
								{
									defensiveFist = null;
								}
								
								
							}
						}
					}
				}
		}

	}
	
	IEnumerator AvoidPlayer(int strafeDirection)
	{
		// After one second it applies a single strafe step the size of one frame.
		yield return new WaitForSeconds(1);
		
		Strafe(strafeDirection * Time.deltaTime);
	}
	
	// Fist rises up, then attacks
	void ReadyingAttack()
	{
		// Uses the fist's local Y while moving it in world space, so the threshold depends on how
		// the fist's parent is placed.
		if(activeFist.transform.localPosition.y >= readyYPos)
		{
			currentAction = Action.Attacking;	
			
			Block();
			
		}
		else
		{
			// The body sinks at a quarter of the fist's rising speed.
			body.transform.Translate(-Vector3.up * Time.deltaTime * (readySpeed/4), Space.World);
			activeFist.transform.Translate(Vector3.up * Time.deltaTime * readySpeed, Space.World);
		}
	}
	
	// Fist attacks and shakes the screen
	void Attacking()
	{
		if(activeFist.transform.localPosition.y <= hitYPos)
		{
			// The hit is tested only once, on the frame the fist reaches hitYPos.
			if(Vector2.Distance(new Vector2(hero.transform.position.x, hero.transform.position.y), new Vector2(activeFist.transform.position.x, activeFist.transform.position.y)) <= damageDistance)
			{
				hero.BroadcastMessage("TakeDamage",1);	
			}
			
			Camera.mainCamera.GetComponent<CameraCode>().Shake(.5f);
			// Turns on the wrist's collider, through FirBolgWrist.CanHit, so the hero can hit the
			// fist while it rests on the ground.
			activeFist.BroadcastMessage("CanHit", true);
			
			currentAction = Action.Nothing;
			
			StartCoroutine("FinishedAttack", waitAfterAttack);
			
		}
		else
		{
			activeFist.transform.Translate(-Vector3.up * Time.deltaTime * attackSpeed, Space.World);
		}
		
	}
	
	// Brings the fist back up to its default position
	void BringFistBackUp()
	{
		// If the fist is back up in the default position
		if(activeFist.transform.localPosition.y >= defaultFistY)
		{
			//Fists hides and idles
			currentAction = Action.Idle;	
			
			// There is no longer a fist
			activeFist = null;
			
			UnBlock();
			
			BobUpAndDown bob = this.gameObject.GetComponent<BobUpAndDown>();
			bob.enabled = true;
			
			
		}
		// While it's going up
		else
		{
			body.transform.Translate(Vector3.up * Time.deltaTime * (readySpeed/4), Space.World);
			activeFist.transform.Translate(Vector3.up * Time.deltaTime * readySpeed, Space.World);
		}
	}
	
	
	//Moving the defensive fist out to the side
	void Block()
	{
		
		
		
		if(defensiveFist != null)
		{
			originalPos = defensiveFist.transform.localPosition;
			
			// The block only happens once the boss has lost health. It mirrors X and scales it by
			// four, so an X of 1.5 becomes -6.
			if(health < startHealth)
			{
				defensiveFist.transform.localPosition = new Vector3(originalPos.x * -4, originalPos.y,originalPos.z);
			}
			
		}
	}
	
	
	void UnBlock()
	{
		if(defensiveFist != null)
		{
			defensiveFist.transform.localPosition = originalPos;
			defensiveFist = null;
		}
	}
	
	IEnumerator FinishedAttack(float time) 
	{
		
		yield return new WaitForSeconds(time);
		
		// A death during the wait is not overwritten. The wrist collider is still turned off
		// afterwards.
		if(currentAction != Action.Dead)
			currentAction = Action.BringFistBackUp;
		activeFist.BroadcastMessage("CanHit", false);
		
	}

	public void TakeDamage(int damage)
	{
		// Each call removes exactly one point, whatever value damage holds.
		health -= 1;
		
		particleSystem.Play();
			
		if(health <= 0)
		{
			health = 0;
			
			currentAction = Action.Dead;
			
			
			if(activeFist != null)
				activeFist.transform.position = new Vector3(activeFist.transform.position.x, defaultFistY, activeFist.transform.position.z);
			
			
			if(defensiveFist != null)
				defensiveFist.transform.localPosition = originalPos;


			// Moves 90 units along local forward.
			transform.Translate(Vector3.forward * 90);
			
			GameObject endSeq = GameObject.Find("EndSequence");
			
			endSeq.BroadcastMessage("Init");
			
			
		}
		else if(health == 6)
		{
			leftFist.BroadcastMessage("Regenerate");
			rightFist.BroadcastMessage("Regenerate");
		}
		else if(health == 3)
		{
			leftFist.BroadcastMessage("Regenerate");
			rightFist.BroadcastMessage("Regenerate");
		}
	}
	
	public void FistDead(GameObject wrist)
	{
		
	}


	public void DoDead()
	{
		// Keeps sinking at speed every frame for as long as the boss is dead.
		transform.Translate(-Vector3.up * Time.deltaTime * speed);
	}	
}
