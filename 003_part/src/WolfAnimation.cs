/*
 * Plays the wolf's sprite animations from state pushed by the parent Wolf. SetState stores
 * behaviour and direction as ints cast to local enums, and each Update picks a SuperSprite clip
 * for them. Walk and attack use only left-facing clip names, and SetDirectionOfSprite applies the
 * right rotation for East, NE and SE and identity for the other directions. Completion delegates
 * report back through SendMessageUpwards, which is how Wolf learns that an attack, a stun or a
 * death has finished.
 */
using UnityEngine;

public class WolfAnimation : MonoBehaviour {
	private SuperSprite superSprite;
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
	/// <summary>
	/// Numbered from 1 to match the values Wolf sends; NONE has no case, so it leaves the rotation
	/// and clip unchanged.
	/// </summary>
	enum Direction{ West = 1, NW = 2, North = 3, NE = 4, East = 5, SE = 6, South = 7, SW = 8, NONE = 9};
	private Behaviours currentBehaviour;
	private Direction currentDirection;
	Quaternion right = new Quaternion(0.0f, 180.0f, 0.0f, 0.0f);
	/// <summary>
	/// Gates Animate; the completion callbacks set it to true.
	/// </summary>
	private bool Available = true;
	private bool isDead;
	
	
	void Awake() {
		superSprite = GetComponent<SuperSprite>();
	}
	/// <summary>
	/// Re-applies the last SetState values every frame, so the animation follows Wolf with no extra
	/// calls.
	/// </summary>
	void Update() {
		Animate(currentBehaviour, currentDirection);
	}
	/// <summary>
	/// Casts raw ints, so these enum orders must stay aligned with Wolf's.
	/// </summary>
	public void SetState(int theBehaviour, int theDirection) {
		currentDirection = (Direction)theDirection;
		currentBehaviour = (Behaviours) theBehaviour;
	}
	public void SetDirectionOfSprite() {
		switch(currentDirection) {
		case WolfAnimation.Direction.North:
			superSprite.transform.rotation = Quaternion.identity;
			break;
		case WolfAnimation.Direction.South:
			superSprite.transform.rotation = Quaternion.identity;
			break;
		case WolfAnimation.Direction.West:
			superSprite.transform.rotation = Quaternion.identity;
			break;
		case WolfAnimation.Direction.East:
			superSprite.transform.rotation = right;
			break;
		case WolfAnimation.Direction.NE:
			superSprite.transform.rotation = right;
			break;
		case WolfAnimation.Direction.NW:
			superSprite.transform.rotation = Quaternion.identity;
			break;
		case WolfAnimation.Direction.SE:
			superSprite.transform.rotation = right;
			break;
		case WolfAnimation.Direction.SW:
			superSprite.transform.rotation = Quaternion.identity;
			break;
		}
	}
	/// <summary>
	/// Behaviours with no case here, such as MoveToAttack or CanSeeTarget, leave the current clip
	/// running; Wolf mostly sends Move, Idle, Attack, Dead or Stunned instead.
	/// </summary>
	void Animate(Behaviours theAction, Direction theDirection) {
		if(Available) {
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
				AnimateDead();
				break;
			case Behaviours.FindTarget:
				AnimateIdle();
				break;
			case Behaviours.None:
				return;
			case Behaviours.Stunned:
				Stunned ();
				break;
			}
		}
}
	/// <summary>
	/// Vertical directions pick the Up or Down variant, and the east-west facing comes from
	/// SetDirectionOfSprite.
	/// </summary>
	void AnimateWalk() {
		switch(currentDirection) {
		case WolfAnimation.Direction.North:
			superSprite.DoAnim("MoveUpLeft");
			break;
		case WolfAnimation.Direction.South:
			superSprite.DoAnim("MoveDownLeft");
			break;
		case WolfAnimation.Direction.West:
			superSprite.DoAnim("MoveLeft");
			break;
		case WolfAnimation.Direction.East:
			superSprite.DoAnim("MoveLeft");
			break;
		case WolfAnimation.Direction.NE:
			superSprite.DoAnim("MoveUpLeft");
			break;
		case WolfAnimation.Direction.NW:
			superSprite.DoAnim("MoveUpLeft");
			break;
		case WolfAnimation.Direction.SE:
			superSprite.DoAnim("MoveDownLeft");
			break;
		case WolfAnimation.Direction.SW:
			superSprite.DoAnim("MoveDownLeft");
			break;
		}
		superSprite.SetAnimCompleteDelegate(MoveDone);
	}
	void AnimateAttack() {
		switch(currentDirection) {
		case WolfAnimation.Direction.North:
			superSprite.DoAnim("AttackUpLeft");
			break;
		case WolfAnimation.Direction.South:
			superSprite.DoAnim("AttackDownLeft");
			break;
		case WolfAnimation.Direction.West:
			superSprite.DoAnim("AttackLeft");
			break;
		case WolfAnimation.Direction.East:
			superSprite.DoAnim("AttackLeft");
			break;
		case WolfAnimation.Direction.NE:
			superSprite.DoAnim("AttackUpLeft");
			break;
		case WolfAnimation.Direction.NW:
			superSprite.DoAnim("AttackUpLeft");
			break;
		case WolfAnimation.Direction.SE:
			superSprite.DoAnim("AttackDownLeft");
			break;
		case WolfAnimation.Direction.SW:
			superSprite.DoAnim("AttackDownLeft");
			break;
		}
		// Wolf.DoneAttacking, and so the damage check, runs only when this clip completes.
		superSprite.SetAnimCompleteDelegate(AttackDone);
	}
	void AnimateIdle() {
		switch(currentDirection) {
		case WolfAnimation.Direction.North:
			superSprite.DoAnim("Idle");
			break;
		case WolfAnimation.Direction.South:
			superSprite.DoAnim("Idle");
			break;
		case WolfAnimation.Direction.West:
			superSprite.DoAnim("Idle");
			break;
		case WolfAnimation.Direction.East:
			superSprite.DoAnim("Idle");
			break;
		case WolfAnimation.Direction.NE:
			superSprite.DoAnim("Idle");
			break;
		case WolfAnimation.Direction.NW:
			superSprite.DoAnim("Idle");
			break;
		case WolfAnimation.Direction.SE:
			superSprite.DoAnim("Idle");
			break;
		case WolfAnimation.Direction.SW:
			superSprite.DoAnim("Idle");
			break;
		}
		superSprite.SetAnimCompleteDelegate(IdleDone);
	}
	void AnimateDead() {
		if(!isDead){
		}
	}
	/// <summary>
	/// The isDead flag makes the death clip start only once; DeadDone then sends stopDoingStuff
	/// upward.
	/// </summary>
	void Die() {
		if(!isDead) {
			isDead = true;
			superSprite.DoAnim("Death");
			superSprite.SetAnimCompleteDelegate(DeadDone);
		}
	}	
	void DeadDone(SuperSprite sprite) {
		SendMessageUpwards("stopDoingStuff");
		// Swapping in the empty noDel callback means a later completion of this clip triggers
		// nothing here.
		superSprite.SetAnimCompleteDelegate(noDel);
	}
	void AttackDone(SuperSprite sprite) {
		Available = true;
		// SendMessageUpwards reaches this object and its ancestors, where Wolf handles
		// DoneAttacking.
		SendMessageUpwards("DoneAttacking");
		superSprite.SetAnimCompleteDelegate(noDel);
	}
	void IdleDone(SuperSprite sprite) {
		Available = true;
		SendMessageUpwards("DoneIdle");
	}
	void MoveDone(SuperSprite sprite) {
		Available = true;
		SendMessageUpwards("DoneMove");
	}
	void noDel(SuperSprite sprite) {		
	}
	/// <summary>
	/// StunnedDone tells Wolf to stop the stun sound and return to Idle.
	/// </summary>
	void Stunned() {
		superSprite.DoAnim("Stun");
		superSprite.SetAnimCompleteDelegate(StunnedDone);
	}
	void StunnedDone(SuperSprite sprite) {
		SendMessageUpwards("DoneBeingStunned");
		superSprite.SetAnimCompleteDelegate(noDel);
	}

}
