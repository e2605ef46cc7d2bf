/*
 * Drives a druid enemy that walks to fallen Savage enemies near its origin and revives them, as a
 * per-frame state machine over currentBehaviour. Start finds the SavageOrigin sphere that contains
 * the druid and collects the Savages inside it. Update runs the handler for the current state,
 * then passes behaviourToAnimate and the facing direction as numbers to SavageDruidAnimation. Many
 * state changes after an action come back from that component through SendMessageUpwards calls to
 * DoneAttacking, DoneDead and DoneBeingStunned, so the sprite must sit on this object or below it.
 */
using UnityEngine;
using System.Collections.Generic;

public class SavageDruid : Entity {
		
	/// <summary>
	/// Order matters: Update sends behaviourToAnimate as its numeric value, and
	/// SavageDruidAnimation reads it against its own enum, where 9 is None, so Stunned reaches the
	/// animator as None.
	/// </summary>
	public enum Behaviours { Idle, WakeUp, Move, MoveToAttack, Attack, MoveAfterAttack, Dead, Revive, FindTarget,Stunned, None };
		
	public Behaviours currentBehaviour;
	public Behaviours behaviourToAnimate;
	/// <summary>
	/// These three fields pick the state that follows Idle, a revive and an attack.
	/// </summary>
	public Behaviours behaviourAfterIdle;
	public Behaviours behaviourAfterRevive;
	public Behaviours behaviourAfterAttack;

	GameObject hero;
	Transform myTransform;

	public GameObject savageSprite;
	SavageDruidAnimation savageDruidAnimation;

	/// <summary>
	/// Seconds spent in Idle so far, compared against idleTime, which Start sets to 1 whatever
	/// value the inspector held.
	/// </summary>
	float idlingTime;
	public float idleTime;
	public float distanceToGoAfterAttack;
	public float attackingDistance;
	public float distanceToSee;
	public float maxDistanceFromOrigin;

	public bool revive;

	public List<GameObject> savages;

	public GameObject currentTarget,savageOrigin;
	// Use this for initialization
	void Start () {
		myTransform = transform;
		idleTime = 1;
		// When several origin spheres contain the druid, the last match in the array wins, and its
		// radius becomes maxDistanceFromOrigin.
		if(savageOrigin == null && GameObject.FindGameObjectWithTag("SavageOrigin") != null) {
			GameObject[] possibleOrigins = GameObject.FindGameObjectsWithTag("SavageOrigin");
			for(int i = 0; i < possibleOrigins.Length; i++) {
				if(Vector3.Distance(possibleOrigins[i].transform.position,myTransform.position) < possibleOrigins[i].GetComponent<SphereCollider>().radius) {
					savageOrigin = possibleOrigins[i];
					maxDistanceFromOrigin = savageOrigin.GetComponent<SphereCollider>().radius;
				}
			}
		}
		if(savageOrigin != null) {
			GameObject[] gos = GameObject.FindGameObjectsWithTag("Enemy");
			for(int i = 0; i < gos.Length; i++) {
	            // Only objects tagged Enemy and named exactly "Savage" inside the origin's radius
	            // become revive candidates.
	            if (Vector3.Distance(gos[i].transform.position, savageOrigin.transform.position) < savageOrigin.GetComponent<SphereCollider>().radius && gos[i].transform.name =="Savage") {
	                savages.Add(gos[i]);
	            }
			}
		}
		idlingTime = 0;

		alive = true;
		savageDruidAnimation = savageSprite.GetComponent<SavageDruidAnimation>();
		base.Start();
	}
	
	void Awake() {
		alive = true;
        if (hero == null)
        {
            hero = GameObject.FindGameObjectWithTag("Hero");
        }
		currentBehaviour = Behaviours.Idle;
	}

	/// <summary>
	/// Touching the hero sends the druid into MoveAfterAttack; touching another enemy changes
	/// nothing; any other hit stops it in Idle, facing the hero.
	/// </summary>
	void OnControllerColliderHit(ControllerColliderHit hit) {
		if(hit.gameObject.tag == "Hero") {
			currentBehaviour = Behaviours.MoveAfterAttack;
			behaviourToAnimate = Behaviours.Move;
		} 
		else if(hit.gameObject.tag == "Enemy") {
			
		}
		else { 
			currentBehaviour = Behaviours.Idle;
			behaviourToAnimate = currentBehaviour;
			LookAtTargetNew(hero.transform.position);
			}
	}

	
    void Update() {

		currentDirection = getDirection(up);
		// Nothing runs while dead or paused, including the animation update, so the sprite keeps
		// its last state.
		if(alive && !IsPaused.isPaused) {
		switch(currentBehaviour) {
			case Behaviours.Idle:
				DoIdle();
			break;

			case Behaviours.Attack:
				DoAttack();
				// StartMoving and StopMoving go to this object and its children on every frame
				// spent in these states.
				BroadcastMessage("StopMoving");
			break;
				
			case Behaviours.Dead:
				DoDead();
				BroadcastMessage("StopMoving");
			break;
				
			case Behaviours.Move:
				DoMove();
				BroadcastMessage("StartMoving");
			break;
			
			case Behaviours.MoveToAttack:
				DoMoveToAttack();
				BroadcastMessage("StartMoving");
			break;

			case Behaviours.MoveAfterAttack:
				DoMoveAfterAttack();
				BroadcastMessage("StartMoving");
			break;
			
			case Behaviours.Revive:
				DoRevive();
				BroadcastMessage("StopMoving");
			break;
				
			case Behaviours.WakeUp:
				DoWakeUp();
			break;
				
			case Behaviours.FindTarget:
				FindTarget();
				BroadcastMessage("StopMoving");
			break;

			case Behaviours.Stunned:
				DoStunned();
			break;
				
		}
			
		// GetHashCode on these enums gives their numeric values, which SetState casts back to the
		// animator's own enums.
		savageDruidAnimation.SetState(behaviourToAnimate.GetHashCode(), currentDirection.GetHashCode());
		}
	}
	
	void DoIdle() {
		
		// Example: with idleTime 1 and frames of about 0.02 s, the switch comes on roughly the
		// fiftieth frame; resetting the counter makes the next Idle wait a full second again.
		if(idlingTime >= idleTime) {
			currentBehaviour = behaviourAfterIdle;
			behaviourToAnimate = currentBehaviour;
			idlingTime = 0;
		}
		else {
			idlingTime += Time.deltaTime;
		}
		BroadcastMessage("AnimateIdle");
		
	}
	
	void FindTarget() {
		// Picks the first dead Savage in list order; if none is dead, the druid stays in
		// FindTarget and checks again next frame.
		for(int i = 0; i < savages.Count; i++) {
			if(savages[i].GetComponent<Savage>().alive == false) {
				currentTarget = savages[i];
				currentBehaviour = Behaviours.MoveToAttack;
				behaviourToAnimate = Behaviours.Move;
				return;
			}
		}
	}
	
	void DoAttack() {
		
	}
	/// <summary>
	/// Reached from SavageDruidAnimation.AttackDone when the attack animation ends. A non-hero
	/// target is sent Revive. For the hero, damage of 1 is sent and the state changes only when the
	/// hero is farther than attackingDistance + 1 in the x-y plane.
	/// </summary>
	public void DoneAttacking() {
		if(currentTarget.tag == "Hero") {
			if(Vector2.Distance(new Vector2(hero.transform.position.x, hero.transform.position.y), new Vector2(myTransform.position.x, myTransform.position.y)) > attackingDistance + 1) {
				hero.BroadcastMessage("TakeDamage",1);
				currentBehaviour = behaviourAfterAttack;
				behaviourToAnimate = Behaviours.Move;
			}
		}
		else {
			currentTarget.BroadcastMessage("Revive");
			currentBehaviour = behaviourAfterAttack;
			behaviourToAnimate = Behaviours.Move;
		}
	}
	
	void DoDead() {
		BroadcastMessage("StopList");
	}

	/// <summary>
	/// Called when the death animation ends; clearing alive stops Update altogether.
	/// </summary>
	void DoneDead() {
		GetComponentInChildren<ParticleSystem>().enableEmission = false;
		behaviourToAnimate = Behaviours.None;
		alive = false;

	}	

	void DoMove() {
		
	}
	
	void DoMoveToAttack() {
		LookAtTargetNew(currentTarget.transform.position);
		WalkNew(Time.deltaTime);
		// Distance uses x and y only. Once within attackingDistance, the state becomes Revive
		// while the animator is told Attack, so the attack animation plays.
		if(Vector2.Distance(new Vector2(currentTarget.transform.position.x, currentTarget.transform.position.y), new Vector2(myTransform.position.x, myTransform.position.y)) < attackingDistance) {
			currentBehaviour = Behaviours.Revive;
			behaviourToAnimate = Behaviours.Attack;
		}
	}
	
	void DoMoveAfterAttack() {
		LookAtTargetNew(- currentTarget.transform.position);
		WalkNew(Time.deltaTime);
		if(Vector2.Distance(new Vector2(currentTarget.transform.position.x, currentTarget.transform.position.y), new Vector2(myTransform.position.x, myTransform.position.y)) > distanceToGoAfterAttack) {
			currentBehaviour = Behaviours.Idle;
			behaviourToAnimate = Behaviours.Idle;
		}
	}
	
	void DoRevive() {
		// Emission is switched on every frame spent in Revive; AttackDone on the animator switches
		// it off again.
		GetComponentInChildren<ParticleSystem>().enableEmission = true;
	}

	void DoneReviving() {	
		currentBehaviour = behaviourAfterRevive;
		behaviourToAnimate = Behaviours.Move;
		currentTarget.BroadcastMessage("Revive");
		currentTarget = null;
		revive = false;
		alive = true;
	}
	
	void DoWakeUp() {
		
	}
	
	/// <summary>
	/// Lets every remaining Savage decay, skipping destroyed entries, then marks the druid dead;
	/// with alive false, Update no longer runs DoDead.
	/// </summary>
	void stopDoingStuff() {
		for(int i = 0; i < savages.Count; i++) {
			if(savages[i] != null) {
				savages[i].GetComponent<EnemyDamage>().canDecay = true;
			}
		}
		GetComponentInChildren<ParticleSystem>().enableEmission = false;
		alive = false;
		currentBehaviour = Behaviours.Dead;

	}

	void DoStunned() {
	}

	/// <summary>
	/// Stops the current sprite animation and holds Stunned until DoneBeingStunned, sent by the
	/// animator after its stun timer, returns the druid to Idle.
	/// </summary>
	public void Stunned() {
		savageDruidAnimation.GetComponent<SuperSprite>().StopAnim();
		currentBehaviour = Behaviours.Stunned;
		behaviourToAnimate = Behaviours.Stunned;
		audio.Play();
	}

	public void DoneBeingStunned() {
		audio.Stop();
		currentBehaviour = Behaviours.Idle;
		behaviourToAnimate = Behaviours.Idle;
	}


}
