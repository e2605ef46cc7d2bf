/*
 * Drives a savage enemy as a per-frame state machine: Update dispatches on currentBehaviour, and
 * each step either moves the savage through the Entity helpers or assigns the next state. Every
 * live frame, behaviourToAnimate is pushed to SavageAnimation as an integer. Targeting runs
 * FindTarget, then CanSeeTarget with a line-of-sight raycast, then Move or MoveToAttack, then
 * Attack. The swing, death and revival are each finished by messages coming back from the
 * animation side (DoDamage, DoneAttacking, DoneDead, DoneReviving). When an origin sphere is set,
 * straying outside its radius forces GoBackToOrigin.
 */
using UnityEngine;

public class Savage : Entity {
	
	/// <summary>
	/// These integers reach SavageAnimation.SetState through GetHashCode and are cast onto its own
	/// enum, so values 0 to 11 must stay aligned with it.
	/// </summary>
	public enum Behaviours{Idle = 0, WakeUp = 1, Move = 2, MoveToAttack = 3, Attack = 4, MoveAfterAttack = 5, Dead = 6, Revive = 7, FindTarget = 8, None = 9, GoBackToOrigin = 10, Stunned = 11, CanSeeTarget = 12};
	/// <summary>
	/// currentBehaviour picks the logic step run each frame, while behaviourToAnimate picks the
	/// clip, so the two can differ: GoBackToOrigin is animated as Move and CanSeeTarget as Idle.
	/// </summary>
	public Behaviours currentBehaviour;
	public Behaviours behaviourToAnimate;
	/// <summary>
	/// These follow-up states are not assigned in this class, so they keep their serialized values
	/// or default to Idle (0).
	/// </summary>
	public Behaviours behaviourAfterIdle;
	public Behaviours behaviourAfterRevive;
	public Behaviours behaviourAfterAttack;
	
	public GameObject savageSprite;
	private SavageAnimation savageAnimation;

	/// <summary>
	/// Accumulated frame time in DoIdle, compared against idleTime and reset on every idle exit.
	/// </summary>
	private float idlingTime;
	public float idleTime;
	/// <summary>
	/// Health captured in Start and restored by DoneReviving.
	/// </summary>
	private int startHealth;
	public bool revive;
	/// <summary>
	/// True from the start of a swing until DoneAttacking, Hurt, DoneBeingStunned or DoneReviving
	/// clears it; DoAttack will not begin another swing while it is set.
	/// </summary>
	public bool attacking;

	private Transform myTransform;

	private GameObject hero;
	public Vector3 myTarget;
	public float distanceToSee;
	public float angleToSee;
	public float attackingDistance;
	public float distanceToGoAfterAttack;
	public float attackCooldown;
	public float turnSpeed;
	/// <summary>
	/// Counts blocked side-step probes in CanSeeTarget and selects the next step in changeAngle; a
	/// clear probe resets it to 0.
	/// </summary>
	private short timesChecked;
	
	public GameObject savageOrigin;
	public float maxDistanceFromOrigin;

	public KnockBack knockback;

	/// <summary>
	/// Snapshot of Enemy-tagged objects taken once in Start and not refreshed afterward.
	/// </summary>
	GameObject[] enemies;
	public GameObject otherEnemy;
	public Vector3 otherEnemyOffsetPosition;
	public float angle;
	public float angleToStop = 10;
	/// <summary>
	/// Side-step angle for CanSeeTarget, starting at 22.5 and rewritten by changeAngle after each
	/// blocked probe.
	/// </summary>
	private float angleToAdjust = 22.5f;
	public float rotatingDirection = 1;
	
	#region SAVAGE SOUNDS
	public AudioClip[] savageAttacks;
	/// <summary>
	/// Shuffled clip indices stepped through by DoDamage, with arrayCounter as the current
	/// position.
	/// </summary>
	private int[] attackSoundOrder;
	private int arrayCounter;
	#endregion
	
	#region BEHAVIOURS
	private void Start() {
		this.GetComponent<EnemyDamage>().canDecay = false;
		myTransform = transform;
		// These assignments overwrite any inspector values for the same public fields.
		angleToStop = 10;
		distanceToGoAfterAttack = 4;
		idleTime = 0.25f;
		// distanceToSee keeps its serialized value when the main camera carries a
		// CombatArenaMarker; otherwise it is forced to 18.
		if(Camera.mainCamera.GetComponent<CombatArenaMarker>() == null)
		{
		distanceToSee = 18;
		}
		attackCooldown = 1.5f;
		attackingDistance = 3.5f;
		enemies = GameObject.FindGameObjectsWithTag("Enemy");
		knockback = new KnockBack();
		#region SAVAGE ORIGIN
		// The origin is searched for only when none is assigned and an object named SavageOrigin
		// exists. Among SavageOrigin-tagged objects, one whose SphereCollider radius contains the
		// savage is chosen, and that radius becomes the leash length. If several contain it, the
		// last match in the array wins.
		if(savageOrigin == null && GameObject.Find("SavageOrigin") != null)
		{
			GameObject[] originList = GameObject.FindGameObjectsWithTag("SavageOrigin");
			for(int i = 0; i < originList.Length; i++)
			{
				if(Vector3.Distance(originList[i].transform.position, myTransform.position) < originList[i].GetComponent<SphereCollider>().radius)
				{
					savageOrigin = originList[i];
					maxDistanceFromOrigin = savageOrigin.GetComponent<SphereCollider>().radius;
				}
			}
		}
		#endregion
		
		#region SAVAGE SOUNDS
		// Fills the indices 0 to n-1 and shuffles them; DoDamage then steps through the array one
		// entry per swing and reshuffles it after the last entry.
		attackSoundOrder = new int[savageAttacks.Length];
		for(int i =0; i < savageAttacks.Length; i++)
		{
				attackSoundOrder[i] = i;
		}
				RandFuncs.Shuffle(attackSoundOrder);
				startHealth = this.GetComponent<EnemyDamage>().Health;
		#endregion
		idlingTime = 0;
		alive = true;
		savageAnimation = savageSprite.GetComponent<SavageAnimation>();
		
		// Entity's own start-up runs after the fields above have been set.
		base.Start();
	}
	
	/// <summary>
	/// Runs before Start, so the savage begins in Idle and the hero is already cached; findHero can
	/// refresh the cache later.
	/// </summary>
	private void Awake()
	{
		myTransform = transform;
		alive = true;
		if(hero == null)
		{
			hero = GameObject.FindGameObjectWithTag("Hero");
		}
		currentBehaviour = Behaviours.Idle;
	}
	
	private void Update() {
		// While alive and unpaused, one state step runs per frame. The origin leash is checked
		// first so that it can replace the state before the switch dispatches.
		if(alive && !IsPaused.isPaused) {
			currentDirection = getDirection(up);
			// This is skipped while Idle, so an idle savage standing outside the radius stays idle
			// until it leaves that state.
			if(savageOrigin != null && currentBehaviour != Behaviours.Idle)
			{
				CheckDistanceToOrigin();
			}
			switch(currentBehaviour) {
				// Idle, Attack and Dead broadcast StopMoving every frame, while Move, MoveToAttack
				// and MoveAfterAttack broadcast StartMoving themselves.
				case Behaviours.Idle: DoIdle(); BroadcastMessage("StopMoving"); break;
				case Behaviours.Attack: DoAttack(); BroadcastMessage("StopMoving"); break;
				case Behaviours.Dead: DoDead(); BroadcastMessage("StopMoving"); break;
				case Behaviours.Move: DoMove(); break;
				case Behaviours.MoveToAttack: DoMoveToAttack(); break;
				case Behaviours.MoveAfterAttack: DoMoveAfterAttack(); break;
				case Behaviours.Revive: DoRevive(); break;
				case Behaviours.WakeUp: DoWakeUp(); break;
				case Behaviours.FindTarget: FindTarget(); break;
				case Behaviours.GoBackToOrigin: GoBackToOrigin();break;
				case Behaviours.Stunned: DoStunned(); break;
				case Behaviours.CanSeeTarget: CanSeeTarget(); break;
			}
	
			// For these int-based enums, GetHashCode yields the underlying value, which SetState
			// casts back. For example, Move gives 2.
			savageAnimation.SetState(behaviourToAnimate.GetHashCode(), currentDirection.GetHashCode());
		} else if(currentBehaviour == Behaviours.Dead) {
			DoDead();
		} else if(currentBehaviour == Behaviours.Revive) {
			DoRevive();
			savageAnimation.SetState(behaviourToAnimate.GetHashCode(), currentDirection.GetHashCode());
		}
	}
	
	private void CheckDistanceToOrigin()
	{
		// Squared distances avoid a square root. For example, with maxDistanceFromOrigin 5, a
		// savage 6 units away gives 36 > 25 and is switched to GoBackToOrigin.
		float myDistance = (savageOrigin.transform.position - myTransform.position).sqrMagnitude;
		
		if(myDistance > (maxDistanceFromOrigin*maxDistanceFromOrigin))
		{
			currentBehaviour = Behaviours.GoBackToOrigin;
			behaviourToAnimate = Behaviours.Move;
			LookAtTargetNew(savageOrigin.transform.position);
		}
	}
	
	private void GoBackToOrigin()
	{
		// The savage walks toward the origin while CheckFeelers adjusts the path. It idles once
		// the squared distance is at or below maxDistanceFromOrigin.
		float myDistance = (savageOrigin.transform.position - myTransform.position).sqrMagnitude;
		
		if(myDistance > maxDistanceFromOrigin)
		{
			myTarget = savageOrigin.transform.position;
			LookAtTargetNew(myTarget);
			CheckFeelers();
			WalkNew(Time.deltaTime);
		}
		else
		{
			currentBehaviour = Behaviours.Idle;
			behaviourToAnimate = currentBehaviour;
		}
	}
	
	public void Hurt()
	{
		// A hit taken while returning cancels the return: the savage faces the hero and idles, so
		// behaviourAfterIdle takes over next. Hits in any other state change nothing here.
		if(currentBehaviour == Behaviours.GoBackToOrigin)
		{
			myTarget = savageOrigin.transform.position;
			LookAtTargetNew(hero.transform.position);
			currentBehaviour = Behaviours.Idle;
			behaviourToAnimate = currentBehaviour;
			attacking = false;
		}
	}
	
	private void DoIdle() {
		// For example, with idleTime 0.25 and 60 fps frames of about 0.0167 s, the switch to
		// behaviourAfterIdle happens after roughly 16 frames.
		if(idlingTime >= idleTime) {
			currentBehaviour = behaviourAfterIdle;
			behaviourToAnimate = currentBehaviour;
			idlingTime = 0;
		} else {
			idlingTime += Time.deltaTime;
		}
	}
	
	private void CanSeeTarget()
	{
			RaycastHit theHit;
		    // The ray runs from the savage to the hero and stops at their distance. If it hits
		    // nothing, the state is left unchanged.
		    if (Physics.Raycast(myTransform.position, hero.transform.position-myTransform.position,out theHit, Vector3.Distance(myTransform.position, hero.transform.position)))
			{
				// The view is blocked by something else, so the savage tries a side-step. It calls
				// TurnNew with angleToAdjust and probes a ray of the same length along up. A clear
				// ray sends it to Move toward that point. A blocked ray calls changeAngle and
				// retries on the next frame.
				if(theHit.collider.tag != "Hero" && theHit.collider.tag != "HeroWeapon" && theHit.collider.tag != "theTarget")
				{
					myTarget = hero.transform.position;
					float distance = Vector3.Distance(myTransform.transform.position, myTarget);
					TurnNew(angleToAdjust);
					myTarget = myTransform.position +(up*distance);
					if (!Physics.Raycast(myTransform.position, myTarget-myTransform.position, out theHit, Vector3.Distance(myTransform.position, myTarget)))
					{
						// A clear path resets the side-step sequence for the next time the view is
						// blocked.
						timesChecked = 0;
						angleToAdjust = 22.5f;
						LookAtTargetNew(myTarget);
						currentBehaviour = Behaviours.Move;
						behaviourToAnimate = Behaviours.Move;
					}
					else
					{
						changeAngle();
						currentBehaviour = Behaviours.CanSeeTarget;
						behaviourToAnimate = Behaviours.Idle;
					}
				}
				else if(theHit.collider.tag == "Hero" || theHit.collider.tag == "HeroWeapon" || theHit.collider.tag == "theTarget")
				{
					LookAtTargetNew(hero.transform.position);
					currentBehaviour = Behaviours.MoveToAttack;
					behaviourToAnimate = Behaviours.Move;
				}
			}
	}
	
	private void FindTarget()
	{
		float myDistance = (hero.transform.position - myTransform.position).sqrMagnitude;
		// The range test uses squared distance. Outside distanceToSee the savage drops back to
		// Idle, so the idle loop polls again later.
		if(myDistance < (distanceToSee*distanceToSee)) { 
			if(GetAngleBetweenTarget(up,hero.transform) <= angleToSee)
			{
				GetComponent<audioPlayList>().enabled = true;
				LookAtTargetNew(hero.transform.position);
				currentBehaviour = Behaviours.CanSeeTarget;
				behaviourToAnimate = Behaviours.Idle;
			}
			else
			{
				// Outside the view angle, the savage calls TurnNew with turnSpeed scaled by frame
				// time, signed by which side FindObjectRelative reports, until the angle test
				// passes.
				string whichWay = FindObjectRelative(hero.transform);
			
				if(whichWay.Contains("right"))
				{
					TurnNew(-Time.deltaTime*turnSpeed);
				}
				else if (whichWay.Contains("left"))
				{
					TurnNew(Time.deltaTime*turnSpeed);		
				}
			}
		}
		else {
		currentBehaviour = Behaviours.Idle;
		behaviourToAnimate = currentBehaviour;
		}
	}
	
	private void DoAttack() {
		BroadcastMessage("StopMoving");
		// Only x and y are compared. The extra 1 unit of slack means that with attackingDistance
		// 3.5, a swing starts below 4.5 even if the hero stepped back after MoveToAttack triggered
		// below 3.5.
		float distanceFromHero = Vector2.Distance(new Vector2(hero.transform.position.x, hero.transform.position.y), new Vector2(myTransform.position.x, myTransform.position.y));
		if(distanceFromHero < attackingDistance+1 && !attacking)
		{
			attacking = true;
			// None holds the savage still during the swing. Until the hero is close enough, the
			// savage stays in Attack and rechecks each frame.
			currentBehaviour = Behaviours.None;
			behaviourToAnimate = Behaviours.None;
		}
	}
	
	public void DoDamage() {
		// Pushes the first child's weapon out along up and plays the next clip in the shuffled
		// order.
		transform.GetChild(0).BroadcastMessage("MoveWeapon", up);
		audio.PlayOneShot(savageAttacks[attackSoundOrder[arrayCounter]]);
		arrayCounter += 1;
		// After the last index the counter wraps to 0 and the order is reshuffled. For example,
		// with 3 clips, the third swing triggers the reshuffle.
		if(arrayCounter == attackSoundOrder.Length)
		{
			arrayCounter = 0;
			RandFuncs.Shuffle(attackSoundOrder);
		}
	}
	
	/// <summary>
	/// Sent up when the attack clip completes: retracts the weapon, clears attacking and moves to
	/// behaviourAfterAttack.
	/// </summary>
	public void DoneAttacking() {
		transform.GetChild(0).BroadcastMessage("MoveWeaponBack");
		currentBehaviour = behaviourAfterAttack;
		behaviourToAnimate = Behaviours.Move;
		attacking = false;
	}
	
	private void DoDead() {
		// Runs every frame while Dead, so the child collider and the attack script stay disabled.
		GetComponent<audioPlayList>().StopList();
		transform.GetChild(0).GetComponent<Collider>().enabled = false;
		GetComponentInChildren<SavageAttack>().enabled = false;
		
		// revive is set by Revive; the switch to the Revive state keeps Update animating even
		// though alive is false.
		if(revive) {
			GetComponent<EnemyDamage>().StopDecay();
			currentBehaviour = Behaviours.Revive;
			behaviourToAnimate = currentBehaviour;
		}
	}
	
	public void Revive ()
	{
		GetComponent<audioPlayList>().StartList();
		// Setting revive makes the next DoDead frame move to the Revive state.
		revive = true;
		GetComponent<EnemyDamage>().StopDecay();
		transform.GetChild(0).GetComponent<Collider>().enabled = true;
		GetComponentInChildren<SavageAttack>().enabled = true;
	}
	
	private void DoneDead() 
	{
		revive = false;
	}
	
	private void DoMove() {
		// Walks toward myTarget, normally the side-step point from CanSeeTarget. Within
		// attackingDistance in x and y, the savage returns to CanSeeTarget to retest line of
		// sight.
		LookAtTargetNew(myTarget);
		CheckFeelers();
		WalkNew(Time.deltaTime);
		BroadcastMessage("StartMoving");
		if(Vector2.Distance(new Vector2(myTarget.x, myTarget.y),new Vector2(myTransform.position.x, myTransform.position.y)) < attackingDistance)
		{
			currentBehaviour = Behaviours.CanSeeTarget;
			behaviourToAnimate = Behaviours.Idle;
		}
	}
	
	private void DoMoveToAttack() {
		BroadcastMessage("StartMoving");
		// CanSeeTarget runs first and may switch to a side-step Move, but this frame still faces
		// and walks toward the hero. The distance check below can then overwrite that state with
		// Attack.
		CanSeeTarget();
		LookAtTargetNew(hero.transform.position);
		CheckFeelers();
		WalkNew(Time.deltaTime);
		if(Vector2.Distance(new Vector2(hero.transform.position.x, hero.transform.position.y),new Vector2(transform.position.x, transform.position.y)) < attackingDistance) {
			currentBehaviour = Behaviours.Attack;
			behaviourToAnimate = Behaviours.Attack;
		}
	}

	private bool CheckOtherSavages()
	{
		// Returns true only when a live enemy within 7 units, not named Helikin, lies more than
		// angleToStop off the up axis, faces within angleToStop of up, and has recorded this
		// savage as its own otherEnemy. In that case the savage moves and picks rotatingDirection:
		// Random.Range(0,2) yields 0 or 1, and 0 becomes -1. The first enemy within 14 units that
		// passes the angle test ends the loop either way.
		for(int i = 0; i < enemies.Length; i++)
		{
			if(enemies[i] != gameObject)
			{
			   if(enemies[i].GetComponent<EnemyDamage>().isDead == false)
			   {
				if((enemies[i].transform.position - transform.position).magnitude < 14)
				{
					if(enemies[i].transform.name != "Helikin")
					{	
					      angle = Vector3.Angle(myTransform.position - enemies[i].transform.position, up);
					      float facingAngle = Vector3.Angle(up, enemies[i].GetComponent<Entity>().up);
					      if(angle > angleToStop && facingAngle < angleToStop)
							{
							if((enemies[i].transform.position - transform.position).magnitude < 7)
							{
					          otherEnemy = enemies[i];
							  if(otherEnemy != null && otherEnemy.GetComponent<Savage>().otherEnemy == gameObject)
							  {
							     currentBehaviour = Behaviours.Move;
							     behaviourToAnimate = Behaviours.Move;
							     rotatingDirection = Random.Range(0,2);
								 if(rotatingDirection == 0)
								{
									rotatingDirection = -1;
								}
							     return true;
							   	}
							}
							return false;
						
					}
	
				}
			}
			}
			
	}
		}
		return false;
	}
	
	private void DoMoveAfterAttack() {
		LookAtTargetNew(hero.transform.position);
		// Calls WalkNew with negative frame time while facing the hero, until the hero is more
		// than distanceToGoAfterAttack away in x and y, then idles.
		WalkNew(-Time.deltaTime);
		BroadcastMessage("StartMoving");
		if(Vector2.Distance(new Vector2(hero.transform.position.x, hero.transform.position.y),new Vector2(myTransform.position.x, myTransform.position.y)) > distanceToGoAfterAttack) {
			currentBehaviour = Behaviours.Idle;
			behaviourToAnimate = Behaviours.Idle;
		}
	}
	
	private void DoRevive() {
	}
	
	/// <summary>
	/// Sent up when the revive clip ends. Restores the health captured in Start, clears the dead
	/// flags and resumes behaviourAfterRevive.
	/// </summary>
	private void DoneReviving() {
		GetComponent<EnemyDamage>().StopDecay();
		gameObject.GetComponent<Collider>().enabled = true;
		currentBehaviour = behaviourAfterRevive;
		behaviourToAnimate = currentBehaviour;
		GetComponent<EnemyDamage>().Health = startHealth;
		GetComponent<EnemyDamage>().isDead = false;
		GetComponent<SavageAnimation>().isDead = false;
		revive = false;
		alive = true;
		attacking = false;
	}
	
	private void DoWakeUp() {
	}
	
	#endregion
	
	#region GENERAL Functions
	/// <summary>
	/// With alive false and state Dead, Update runs only DoDead from this point on.
	/// </summary>
	private void stopDoingStuff()
	{
		attacking = false;
		BroadcastMessage("StopMoving");
		alive = false;
		currentBehaviour = Behaviours.Dead;
	}
	
	public void findHero()
	{
		hero = GameObject.FindGameObjectWithTag("Hero");
	}
	#endregion
	
	#region SAVAGE STUN FUNCTIONS
	private void DoStunned()
	{
	}
	
	/// <summary>
	/// Enters Stunned. DoStunned does nothing, so the savage stays in place until DoneBeingStunned
	/// arrives from SavageAnimation's 1.75 s timer.
	/// </summary>
	public void Stunned()
	{
		savageAnimation.GetComponent<SuperSprite>().StopAnim();
		currentBehaviour = Behaviours.Stunned;
		behaviourToAnimate = Behaviours.Stunned;
		audio.Play();
	}
	
	public void DoneBeingStunned()
	{
		audio.Stop();
		attacking = false;
		// Returning to Idle resumes the usual idle-then-behaviourAfterIdle flow.
		currentBehaviour = Behaviours.Idle;
		behaviourToAnimate = Behaviours.Idle;
	}
	
	private void changeAngle()
	{
		// Starting from 22.5, successive blocked probes set the side-step angle to -22.5, 45, -45,
		// 90, then -90. After that it stays at -90 until a clear probe resets it.
		if(timesChecked == 0)
		{
			angleToAdjust = angleToAdjust* -1;
		}
		else if(timesChecked == 1)
		{
			angleToAdjust = angleToAdjust* -2;
		}
		else if(timesChecked == 2)
		{
			angleToAdjust = angleToAdjust* -1;
		}
		else if(timesChecked == 3)
		{
			angleToAdjust = angleToAdjust* -2;
		}
		else if(timesChecked == 4)
		{
			angleToAdjust = angleToAdjust* -1;
		}
		timesChecked++;
	}
	
	private void CheckFeelers()
	{
			RaycastHit theHit;
			Vector3 rayEnd;
			Vector3 newTarget = up;
		    // Probes two rays, each as long as the current target distance, 12 degrees to either
		    // side of up. If the +12 side is blocked, the savage calls TurnNew(-12) and re-aims
		    // myTarget along the new up. Only if that side is clear is the -12 side tested, with
		    // TurnNew(12) when it is blocked. If both sides are clear, nothing changes.
		    float distance = Vector3.Distance(myTransform.transform.position, myTarget);
		    newTarget = TestTurn(12,up);
		    rayEnd = myTransform.position +(newTarget*distance);
		    if (Physics.Raycast(myTransform.position, rayEnd-myTransform.position, out theHit, Vector3.Distance(myTransform.position, rayEnd)))
		    {
		        TurnNew(-12);
		        myTarget = myTransform.position +(up*distance);
		    }
		    else
		    {
		        newTarget = TestTurn(-12,up);
		        rayEnd = myTransform.position +(newTarget*distance);
		       if (Physics.Raycast(myTransform.position, rayEnd-myTransform.position, out theHit, Vector3.Distance(myTransform.position, rayEnd)))
		        {
		            TurnNew(12);
		            myTarget = myTransform.position +(up*distance);
		        }
		    }
		    Debug.DrawLine(myTransform.position, rayEnd, Color.red);
	}
	
	private Vector3 TestTurn(float angle, Vector3 theUp)
	{
	    // Rotates theUp by angle degrees about transform.forward. For example, with forward along
	    // z, up (0,1,0) and angle 90, the result is (-1,0,0).
	    Quaternion  rotation = Quaternion.AngleAxis(angle, transform.forward);
		return rotation       * theUp ;
	}
	
	void colliderChange()
	{
		// Sets charController.center for each of the eight directions; any other value leaves it
		// unchanged.
		switch(currentDirection)
		{
			case Entity.Direction.North: charController.center = new Vector3(0.12f, -0.27f, 0); break;
			case Entity.Direction.South: charController.center = new Vector3(-0.36f, -0.18f, 0); break;
			case Entity.Direction.West:	charController.center = new Vector3(0.09f, -0.45f, 0); break;
			case Entity.Direction.East:	charController.center = new Vector3(0.09f, -0.45f, 0); break;
			case Entity.Direction.NE: charController.center = new Vector3(0, -0.56f, 0); break;
			case Entity.Direction.NW: charController.center = new Vector3(-0.51f, -0.56f, 0);  break;
			case Entity.Direction.SE: charController.center = new Vector3(-0.12f, -0.47f, 0);  break;
			case Entity.Direction.SW: charController.center = new Vector3(-0.12f, -0.47f, 0);  break;
		}
	}
	#endregion
}
