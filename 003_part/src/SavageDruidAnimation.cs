/*
 * Turns the behaviour and direction numbers set by SavageDruid into named SuperSprite animations,
 * one name per compass direction. Update replays the matching animation each frame unless
 * doingSomething is set, which the attack and stun sequences use to keep their animation running.
 * When a sequence ends, it reports back through SendMessageUpwards and swaps the completion
 * callback for the empty noDel.
 */
using UnityEngine;
using System.Collections;

public class SavageDruidAnimation : MonoBehaviour {
	
	SuperSprite superSprite;

	/// <summary>
	/// Same order as SavageDruid.Behaviours up to FindTarget but without Stunned; values are
	/// matched by position, so an incoming 9 maps to None here.
	/// </summary>
	public enum Behaviours {
		Idle,
		WakeUp,
		Move,
		MoveToAttack,
		Attack,
		MoveAfterAttack,
		Dead,
		Revive,
		FindTarget,
		None
	};
	
	public Behaviours currentBehaviour;
	
	/// <summary>
	/// Numbered from 1; SetState casts the incoming int directly, and a value with no case starts
	/// no directional animation.
	/// </summary>
	enum Direction {
		West = 1,
		NW = 2,
		North = 3,
		NE = 4,
		East = 5,
		SE = 6,
		South = 7,
		SW = 8,
		NONE = 9
	};
	
	Direction currentDirection;
	public bool isDead;

	public bool doingSomething;
	
	void Awake() {
		superSprite = GetComponent<SuperSprite>();
	}
	
	/// <summary>
	/// Skipping Animate while doingSomething is set stops the per-frame DoAnim calls from
	/// restarting the attack or stun animation.
	/// </summary>
	void Update() {
		if(!doingSomething) {
			Animate(currentBehaviour, currentDirection);	
		}
	}
	
	public void SetState(int theBehaviour, int theDirection) {
		currentDirection = (Direction) theDirection;
		currentBehaviour = (Behaviours) theBehaviour;
	}
	
	/// <summary>
	/// Revive and FindTarget reuse the attack and idle animations; Dead and None start nothing
	/// here, because the death animation is started by Die.
	/// </summary>
	void Animate(Behaviours theAction, Direction theDirection) {
		switch(theAction) {
			
		case Behaviours.Move:
			AnimateWalk();
			break;
			
		case Behaviours.Attack:
			AnimateAttack();
			break;
			
		case Behaviours.Idle:
			AnimateIdle();
			break;
			
		case Behaviours.Dead:
				AnimateDead ();
				break;
				
		case Behaviours.FindTarget:
			AnimateIdle();
			break;

		case Behaviours.Revive:
			AnimateAttack ();
			break;
			
		case Behaviours.None:
			break;
		}
		}

	void AnimateWalk() {
		switch(currentDirection) {
		case Direction.North:
			superSprite.DoAnim("WalkUp");
			break;
		case Direction.South:
			superSprite.DoAnim("WalkDown");
			break;
		case Direction.West:
			superSprite.DoAnim("WalkLeft");
			break;
		case Direction.East:
			superSprite.DoAnim("WalkRight");
			break;
		case Direction.NE:
			superSprite.DoAnim("WalkUpRight");
			break;
		case Direction.NW:
			superSprite.DoAnim("WalkUpLeft");
			break;
		case Direction.SE:
			superSprite.DoAnim("WalkDownRight");
			break;
		case Direction.SW:
			superSprite.DoAnim("WalkDownLeft");
			break;
		}
		}
	
	
	void AnimateAttack() {
		switch(currentDirection) {
		case Direction.North:
			superSprite.DoAnim("AttackUp");
			break;
		case Direction.South:
			superSprite.DoAnim("AttackDown");
			break;
		case Direction.West:
			superSprite.DoAnim("AttackLeft");
			break;
		case Direction.East:
			superSprite.DoAnim("AttackRight");
			break;
		case Direction.NE:
			superSprite.DoAnim("AttackUpRight");
			break;
		case Direction.NW:
			superSprite.DoAnim("AttackUpLeft");
			break;
		case Direction.SE:
			superSprite.DoAnim("AttackDownRight");
			break;
		case Direction.SW:
			superSprite.DoAnim("AttackLeft");
			break;
		}
		// The completion callback is set before the pause starts; doingSomething is cleared either
		// by PauseRevive after 0.4 s or by AttackDone, whichever comes first.
		superSprite.SetAnimCompleteDelegate(AttackDone);
		doingSomething = true;
		StartCoroutine("PauseRevive");
	}

	/// <summary>
	/// Lets the attack play for 0.2 s, freezes it for 0.2 s, then resumes it.
	/// </summary>
	IEnumerator PauseRevive() {
		yield return new WaitForSeconds(0.2f);
		superSprite.PauseAnim ();
		yield return new WaitForSeconds(0.2f);
		superSprite.UnpauseAnim ();
		doingSomething = false;
	}
	
	void AnimateIdle() {
		
		switch(currentDirection) {
		case Direction.North:
			superSprite.DoAnim("IdleUp");
			break;
		case Direction.South:
			superSprite.DoAnim("IdleDown");
			break;
		case Direction.West:
			superSprite.DoAnim("IdleLeft");
			break;
		case Direction.East:
			superSprite.DoAnim("IdleRight");
			break;
		case Direction.NE:
			superSprite.DoAnim("IdleUpRight");
			break;
		case Direction.NW:
			superSprite.DoAnim("IdleUpLeft");
			break;
		case Direction.SE:
			superSprite.DoAnim("IdleDownRight");
			break;
		case Direction.SW:
			superSprite.DoAnim("IdleDownLeft");
			break;
		}
	}
	
	void AnimateDead() {

	}

	void Die() {
		// The isDead guard makes repeated Die calls start the death animation only once.
		if(isDead == false) {
			currentBehaviour = Behaviours.Dead;
			isDead = true;
			superSprite.DoAnim("Death");
			superSprite.SetAnimCompleteDelegate(DeadDone);
		}
	}

	void DeadDone (SuperSprite sprite)
	{
		SendMessageUpwards("DoneDead");	
		// Swapping in noDel stops a later animation end from sending DoneDead again.
		superSprite.SetAnimCompleteDelegate(noDel);
	}
	
	void AnimateRevive() {
		superSprite.DoAnim("Attack");
		superSprite.SetAnimCompleteDelegate(ReviveDone);
	}
	
	void ReviveDone(SuperSprite sprite) {
		SendMessageUpwards("DoneReviving");
		superSprite.SetAnimCompleteDelegate(noDel);
	}
	
	void AttackDone(SuperSprite sprite) {
		doingSomething = false;
		GetComponentInChildren<ParticleSystem>().enableEmission = false;
		SendMessageUpwards("DoneAttacking");
		superSprite.SetAnimCompleteDelegate(noDel);
	}

	void Stunned() {
		doingSomething = true;
		superSprite.PlayAnim("SavageDruidStun");
		// After 1.75 s, DoingSomethingReset clears the flag and tells SavageDruid the stun is
		// over.
		StartCoroutine("DoingSomethingReset");
	}

	IEnumerator DoingSomethingReset() {
		yield return new WaitForSeconds(1.75f);
		doingSomething = false;
		SendMessageUpwards("DoneBeingStunned");
	}

	/// <summary>
	/// Empty completion handler that replaces each one-shot callback once it has fired.
	/// </summary>
	void noDel(SuperSprite sprite) {

	}
}
