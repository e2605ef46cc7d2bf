/*
 * Drives a wolf enemy as a per-frame state machine: while alive and unpaused, Update dispatches on
 * currentBehaviour, and each handler turns or walks through the Entity base methods and chooses
 * the next state. Idle waits idleTime, FindTarget turns until the hero is inside angleToSee,
 * CanSeeTarget raycasts for a clear line, and the move states walk while side feelers steer round
 * obstacles. behaviourToAnimate and the facing are pushed to the WolfAnimation child every frame,
 * and that child's completion messages (DoneAttacking, DoneBeingStunned, stopDoingStuff) call back
 * here to deal damage or change state. Knockback from EnemyDamage overrides every state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Wolf : Entity {
	public Behaviours currentBehaviour;
	public Behaviours behaviourToAnimate;
	public Behaviours behaviourAfterIdle;
	public Behaviours behaviourAfterAttack;
	public int damage = 1;
	public GameObject hero;
	public Vector3 myTarget;
	public GameObject wolfSprite;
	private WolfAnimation wolfAnimation;
	private float idlingTime;
	public float idleTime;
	public float attackingDistance;
	public float distanceToSee;
	public float attackCooldown;
	/// <summary>
	/// Side probe angle in degrees used by CheckFeelers; the move states set it to 12.5 on reaching
	/// their goal.
	/// </summary>
	private float angleForFeelers = 12.25f;
	public float turnSpeed;
	public float angleToSee;
	public AudioClip[] attackSounds;
	public AudioClip[] idleSounds;
	private bool isAttacking;
	/// <summary>
	/// Position at the end of the previous move frame; moving less than 0.01 since then counts as
	/// being stuck.
	/// </summary>
	private Vector3 posForFeelers;
	
	private Transform myTransform;
	
	/// <summary>
	/// These assignments replace any inspector values for attackingDistance, attackCooldown and
	/// idleTime. wolfSprite must carry a WolfAnimation, because Update calls it every frame.
	/// </summary>
	void Start () {
		attackingDistance = 4.5f;
		myTransform = transform;
		idlingTime = 0f;
		attackCooldown = 1.5f;
		idleTime = 0.5f;
		alive = true;
		posForFeelers = myTransform.position;
		wolfAnimation = wolfSprite.GetComponent<WolfAnimation> ();
		base.Start ();
	}
	/// <summary>
	/// Awake runs before Start and Update, so hero is looked up by tag before it is first used.
	/// </summary>
	void Awake() {
		alive = true;
		if(hero == null) {
			hero = GameObject.FindGameObjectWithTag("Hero");
		}
		currentBehaviour = Behaviours.Idle;
	}
	void Update() {
		Debug.DrawLine(myTransform.position, hero.transform.position);
		Debug.DrawLine(myTransform.position, myTarget, Color.red);
		if(alive && !IsPaused.isPaused) {
			// While knocked back the AI is reset to Idle and the wolf keeps walking along its
			// current heading; the animation state is not pushed in this branch.
			if(this.GetComponent<EnemyDamage>().weWantToKnockBack) {
				currentBehaviour = Behaviours.Idle;
				behaviourToAnimate = Behaviours.Idle;
				WalkNew(Time.deltaTime);
			}
			else {
				// Direction is taken from the heading before the handler runs, so a turn made this
				// frame reaches the sprite on the next frame.
				currentDirection = getDirection(up);
				switch (currentBehaviour) {
				case Behaviours.Idle:
					DoIdle();
					break;
				case Behaviours.Attack:
					DoAttack();
					break;
				case Behaviours.Dead:
					DoDead();
					break;
				case Behaviours.Move:
					DoMove();
					break;
				case Behaviours.MoveToAttack:
					DoMoveToAttack();
					break;
				case Behaviours.MoveAfterAttack:
					DoMoveAfterAttack();
					break;
				case Behaviours.WakeUp:
					DoWakeUp();
					break;
				case Behaviours.FindTarget:
					FindTarget();
					break;
				case Behaviours.CoolDown:
					AttackCooldown();
					break;
				case Behaviours.GoBackToOrigin:
					GoingBackToOrigin();
					break;
				case Behaviours.CanSeeTarget:
					CanSeeTarget();
					break;
				case Behaviours.Stunned:
					DoStunned();
					break;
				}
				// Passes enums as ints, which WolfAnimation casts back to its own enums;
				// Wolf.Behaviours and WolfAnimation.Behaviours must keep the same order, and
				// currentDirection's values must follow WolfAnimation.Direction (1 to 9).
				wolfAnimation.SetState(behaviourToAnimate.GetHashCode(), currentDirection.GetHashCode());
				wolfAnimation.SetDirectionOfSprite();
			}
		}
	}
	void DoIdle() {
		// Tells child components, such as WolfWalkingAudio through its Moving(bool) handler, that
		// the wolf is not walking.
		BroadcastMessage("Moving", false);
		// Example: with idleTime 0.5 at 60 fps, the switch happens after about 30 frames, and the
		// timer then resets for the next idle period.
		if(idlingTime >= idleTime) {
			currentBehaviour = behaviourAfterIdle;
			behaviourToAnimate = currentBehaviour;
			idlingTime = 0f;
		}
		else {
			idlingTime += Time.deltaTime;
		}
		BroadcastMessage("AnimateIdle");
		
	}
	void CanSeeTarget() {
		RaycastHit hit;
		// The ray is limited to the distance between wolf and hero; if it hits nothing, the state
		// stays unchanged and the test repeats next frame.
		if (Physics.Raycast(myTransform.position, hero.transform.position - myTransform.position, out hit, Vector3.Distance(myTransform.position, hero.transform.position))) {
			// Something other than the hero blocks the line: turn 22.5 degrees and aim at a point
			// at the same distance on the new heading. The wolf starts moving only if that ray is
			// clear; otherwise it keeps turning on later frames.
			if(hit.collider.tag != "Hero" && hit.collider.tag != "HeroWeapon" && hit.collider.tag != "theTarget") {
				myTarget = hero.transform.position;
				float dist = Vector3.Distance(transform.position, myTarget);
				//the angle is greater then the turning speed so we can guarantee that a raycast will hit.
				TurnNew(22.5f);
				myTarget = myTransform.position + up * dist;
				if(!Physics.Raycast(myTransform.position, myTarget - myTransform.position, out hit, Vector3.Distance(myTransform.position, myTarget))) {
					LookAtTargetNew(myTarget);
					currentBehaviour = Behaviours.Move;
					behaviourToAnimate = Behaviours.Move;
				}
			}
			else if(hit.collider.tag == "Hero" || hit.collider.tag == "HeroWeapon" || hit.collider.tag == "theTarget") {
				LookAtTargetNew(hero.transform.position);
				currentBehaviour = Behaviours.MoveToAttack;
				behaviourToAnimate = Behaviours.Move;
			}
		}		
	}
	//we need to the dot product(the angle) and facing(left,right)
	void FindTarget() {
		// Distance is measured in the x/y plane only.
		if(Vector2.Distance(new Vector2(hero.transform.position.x, hero.transform.position.y), new Vector2(transform.position.x, transform.position.y)) < distanceToSee) {
			// Inside the view cone: face the hero and confirm line of sight. Otherwise turn by
			// turnSpeed times deltaTime toward the side that FindObjectRelative reports.
			if (GetAngleBetweenTarget(up, hero.transform) <= angleToSee) {
				LookAtTargetNew(hero.transform.position);
				currentBehaviour = Behaviours.CanSeeTarget;
				behaviourToAnimate = Behaviours.Idle;
			}
			else {
				string theSide = FindObjectRelative(hero.transform);
				if(theSide.Contains("right")) {
					TurnNew(- Time.deltaTime * turnSpeed);
				}
				else if(theSide.Contains("left")) {
					TurnNew(Time.deltaTime * turnSpeed);
				}
			}
		}
		else {
			// Hero out of range: return to Idle, which hands over to behaviourAfterIdle after
			// idleTime.
			currentBehaviour = Behaviours.Idle;
			behaviourToAnimate = currentBehaviour;
		}
	}
	//as it is dogdy, we start here.
	void DoAttack() {
		// isAttacking plays the attack sound only once until DoneAttacking clears the flag.
		if(!isAttacking) {
			audio.PlayOneShot(attackSounds[UnityEngine.Random.Range(0, (attackSounds.Length - 1))]);
			isAttacking = true;
		}
	}
	//testing for dodginess done message from anim
	public void DoneAttacking() {
		isAttacking = false;
		if(Vector2.Distance(new Vector2(hero.transform.position.x, hero.transform.position.y), new Vector2(transform.position.x, transform.position.y)) < attackingDistance) {
			hero.BroadcastMessage("TakeDamage", damage);
			// Starts the cooldown coroutine by name; the state changes only when it ends.
			StartCoroutine("AttackCooldown");
		}
		else {
			currentBehaviour = Behaviours.MoveToAttack;
			behaviourToAnimate = Behaviours.Move;
		}
	}
	/// <summary>
	/// Shows idle for a random 1.0 to attackCooldown seconds (1.0 to 1.5 with the Start value),
	/// then switches to behaviourAfterAttack.
	/// </summary>
	IEnumerator AttackCooldown() {
		behaviourToAnimate = Behaviours.Idle;
		yield return new WaitForSeconds(UnityEngine.Random.Range(1.0f, attackCooldown));
		currentBehaviour = behaviourAfterAttack;
		behaviourToAnimate = Behaviours.Move;
	}
	void DoDead() {
		
	}
	/// <summary>
	/// Sent by WolfAnimation.DeadDone after the death clip. Clearing alive stops Update's AI, so
	/// the dead animation state is pushed here directly. StopList halts any audioPlayList below
	/// this object.
	/// </summary>
	void stopDoingStuff() {
		behaviourToAnimate = Behaviours.Dead;
		alive = false;
		audio.Stop();
		BroadcastMessage("StopList");
		currentBehaviour = Behaviours.Dead;
		behaviourToAnimate = currentBehaviour;
		wolfAnimation.SetState(behaviourToAnimate.GetHashCode(), currentDirection.GetHashCode());
	}
	/// <summary>
	/// Walks toward myTarget, a detour point set by CanSeeTarget or CheckFeelers, and goes back to
	/// CanSeeTarget once within attackingDistance of it or when stuck.
	/// </summary>
	void DoMove() {
		LookAtTargetNew(myTarget);
		CheckFeelers();
		WalkNew(Time.deltaTime);
		if(Vector2.Distance(new Vector2(myTarget.x, myTarget.y), new Vector2(myTransform.position.x, myTransform.position.y)) < attackingDistance)  {
			angleForFeelers = 12.5f;
			currentBehaviour = Behaviours.CanSeeTarget;
			behaviourToAnimate = Behaviours.Idle;
		}
		else if (Vector3.Distance(myTransform.position, posForFeelers) < 0.01 ) {
			currentBehaviour = Behaviours.CanSeeTarget;
		}
		// Updated after the check so the next frame compares against this frame's position.
		posForFeelers = myTransform.position;
	}
	/// <summary>
	/// Chases the hero directly; getting within attackingDistance starts the attack, and being
	/// stuck returns to CanSeeTarget.
	/// </summary>
	void DoMoveToAttack() {
		LookAtTargetNew(hero.transform.position);
		CheckFeelers();
		WalkNew(Time.deltaTime);
		if(Vector2.Distance(new Vector2(hero.transform.position.x, hero.transform.position.y), new Vector2(transform.position.x, transform.position.y)) < attackingDistance)  {
			angleForFeelers = 12.5f;
			currentBehaviour = Behaviours.Attack;
			behaviourToAnimate = Behaviours.Attack;
		}
		else if (Vector3.Distance(myTransform.position, posForFeelers) < 0.01 ) {
			//feelers show that the wolf isnt moving to an open space so go back to thinking around it
			currentBehaviour = Behaviours.CanSeeTarget;
		}
		posForFeelers = myTransform.position;
	}
	void DoMoveAfterAttack() {
		
	}
	void DoWakeUp() {
		
	}
	/// <summary>
	/// Receivers for the DoneMove and DoneIdle messages that WolfAnimation sends upward.
	/// </summary>
	public void DoneMove() {
	}
	public void DoneIdle() {
	}
	/// <summary>
	/// Stores the origin object in hero, so GoingBackToOrigin walks toward it; BackAtOrigin looks
	/// up the real hero by tag again.
	/// </summary>
	void GoBackToOrigin(GameObject target) {
		hero = target;
		currentBehaviour = Behaviours.GoBackToOrigin;
		LookAtTargetNew(target.transform.position);
		return;
	}
	public void BackAtOrigin() {
		hero = GameObject.FindGameObjectWithTag("Hero");
		currentBehaviour = Behaviours.Idle;
		behaviourToAnimate = Behaviours.Idle;
	}
	public void GoingBackToOrigin() {
		LookAtTargetNew(hero.transform.position);
		WalkNew(Time.deltaTime);
	}
	void DoStunned() {		
	}
	/// <summary>
	/// Plays the source's default clip during the stun; DoneBeingStunned, sent when the Stun clip
	/// ends, stops it and returns to Idle.
	/// </summary>
	public void Stunned() {
		currentBehaviour = Behaviours.Stunned;
		behaviourToAnimate =Behaviours.Stunned;
		audio.Play();
	}
	public void DoneBeingStunned() {
		audio.Stop();
		currentBehaviour = Behaviours.Idle;
		behaviourToAnimate = Behaviours.Idle;
	}
	//determine if the wolf would walk into a wall with the target at say 12.5
	//feelers at 12.25
	void CheckFeelers() {
		RaycastHit hit;
		Vector3 theFeeler;
		Vector3 theUpTest = up;
		float areaToCheck = Vector3.Distance(transform.position, myTarget);
		theUpTest = TestTurn(angleForFeelers, up);
		theFeeler = myTransform.position + theUpTest * areaToCheck;
		if(Physics.Raycast(myTransform.position, theFeeler - myTransform.position, out hit, Vector3.Distance(myTransform.position, theFeeler))){
			//check right
			TurnNew(-1 * angleForFeelers);
			// Moving myTarget onto the new heading keeps DoMove, which faces myTarget, from
			// turning straight back.
			myTarget = myTransform.position + up * areaToCheck;
		}
		else {
			theUpTest = TestTurn((-1 * angleForFeelers), up);
			theFeeler = myTransform.position + theUpTest * areaToCheck;
			if(Physics.Raycast(myTransform.position, theFeeler - myTransform.position, out hit, Vector3.Distance(myTransform.position, theFeeler))){
				//check left
				TurnNew(angleForFeelers);
				myTarget = myTransform.position + up * areaToCheck;
			}
			else {
			}
		}
		Debug.DrawLine(myTransform.position, theFeeler,Color.green);
	}
	//Does all that feeler checking not recursively, only one way
	void MoreChecks() {
		RaycastHit hit;
		Vector3 theFeeler;
		Vector3 theUpTest = up;
		if (Vector3.Distance(myTransform.position, posForFeelers) < 0.01 ) {
			Debug.Log("Not Moving");
			float dist = Vector3.Distance(transform.position, myTarget);
			theUpTest = TestTurn(22.5f, up);
			theFeeler = myTransform.position + theUpTest * dist;
			if(Physics.Raycast(myTransform.position, theFeeler - myTransform.position, out hit, Vector3.Distance(myTransform.position, theFeeler))){
				Debug.Log("Angle changed right");
				TurnNew(-22.5f);
				myTarget = myTransform.position + up * dist;
			}
			else {
				theUpTest = TestTurn(-22.5f, up);
				theFeeler = myTransform.position + theUpTest * dist;
				if(Physics.Raycast(myTransform.position, theFeeler - myTransform.position, out hit, Vector3.Distance(myTransform.position, theFeeler))){
					Debug.Log("Angle changed left");
					TurnNew(22.5f);
					myTarget = myTransform.position + up * dist;
				}
				else if (Vector3.Distance(myTransform.position, posForFeelers) < 0.01 ) {
				Debug.Log("Still Not Moving");
				}
			}
		}
	}
	/// <summary>
	/// Rotates theUp by angle degrees about the wolf's forward axis without turning the wolf, to
	/// test a heading before committing to it.
	/// </summary>
	Vector3 TestTurn(float angle, Vector3 theUp) {
		Vector3 proposedHeading;
		Quaternion rotation = Quaternion.AngleAxis(angle, transform.forward); 
		proposedHeading = rotation * theUp;
		return proposedHeading;
	}
	/// <summary>
	/// The order matters because these values cross to WolfAnimation as ints.
	/// </summary>
	public enum Behaviours {
		Idle,
		WakeUp,
		Move,
		MoveToAttack,
		Attack,
		MoveAfterAttack,
		Dead,
		FindTarget,
		None,
		CoolDown,
		GoBackToOrigin,
		Stunned,
		CanSeeTarget
	}
}
