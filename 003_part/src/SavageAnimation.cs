/*
 * Turns the integer state pushed in by Savage through SetState into SuperSprite clips. Update
 * replays the clip for the stored behaviour and direction each frame unless a stun is running.
 * Attack, revive and death clips report back upward through SuperSprite's completion delegate, and
 * each callback then swaps in the empty noDel so later completions do nothing. An attack also
 * schedules DoDamage on a timer.
 */
using UnityEngine;
using System.Collections;

public class SavageAnimation : MonoBehaviour {
	
	
	/// <summary>
	/// The integer from Savage.Behaviours is cast directly onto these values, so they must keep the
	/// same numbering.
	/// </summary>
	public enum Behaviours{Idle = 0, WakeUp = 1, Move = 2, MoveToAttack = 3, Attack = 4, MoveAfterAttack = 5, Dead = 6, Revive = 7, FindTarget = 8, None = 9, GoBackToOrigin = 10, Stunned = 11}
	private enum Direction {NONE = 9, West = 1, NW = 2, North = 3, NE = 4, East = 5, SE = 6, South = 7, SW = 8};
	private SuperSprite superSprite;
	
	private Behaviours currentBehaviour;
	private Direction currentDirection;
	public bool isDead;
	/// <summary>
	/// While true, Update plays no clips; a stun sets it and DoingSomethingReset clears it.
	/// </summary>
	private bool doingSomething;
	
	private void Awake()
	{
		doingSomething = false;
		superSprite = GetComponent<SuperSprite>();
	}
	
	private void Update() {
		if(!doingSomething)
		{
			Animate(currentBehaviour, currentDirection);
		}
	}
	
	public void SetState(int theBehaviour, int theDirection) {
		currentDirection = (Direction)theDirection;
		currentBehaviour = (Behaviours)theBehaviour;
	}
	
	private void Animate(Behaviours theAction, Direction theDirection) {
		switch(theAction)
		{
			case Behaviours.Move: AnimateWalk(); break;
			case Behaviours.Attack: AnimateAttack(); break;
			case Behaviours.Idle: AnimateIdle(); break;
			case Behaviours.Dead: AnimateDead(); break;
			case Behaviours.FindTarget: AnimateIdle(); break;
			case Behaviours.Revive: AnimateRevive(); break;
			case Behaviours.None: break;
			case Behaviours.Stunned: Stunned(); break;
		}
	}
	
	#region ANIMATION CALLS
	private void AnimateWalk() {
		switch(currentDirection)
		{
			case Direction.North: superSprite.DoAnim("SavageWalkUp"); break; 
			case Direction.South: superSprite.DoAnim("SavageWalkDown"); break; 
			case Direction.West: superSprite.DoAnim("SavageWalkLeft"); break; 
			case Direction.East: superSprite.DoAnim("SavageWalkRight"); break; 
			case Direction.NE: superSprite.DoAnim("SavageWalkUpRight"); break; 
			case Direction.NW: superSprite.DoAnim("SavageWalkUpLeft"); break; 
			case Direction.SE: superSprite.DoAnim("SavageWalkDownRight"); break; 
			case Direction.SW: superSprite.DoAnim("SavageWalkDownLeft"); break; 
		}
	}
	
	private void AnimateAttack() {
		switch(currentDirection)
		{
			case Direction.North: superSprite.DoAnim("SavageAttackUp"); break; 
			case Direction.South: superSprite.DoAnim("SavageAttackDown"); break; 
			case Direction.West: superSprite.DoAnim("SavageAttackLeft"); break; 
			case Direction.East: superSprite.DoAnim("SavageAttackRight"); break; 
			case Direction.NE: superSprite.DoAnim("SavageAttackUpRight"); break; 
			case Direction.NW: superSprite.DoAnim("SavageAttackUpLeft"); break; 
			case Direction.SE: superSprite.DoAnim("SavageAttackDownRight"); break; 
			case Direction.SW: superSprite.DoAnim("SavageAttackDownLeft"); break; 
		}
		// Switching to None stops Update from restarting the attack clip on the next frame.
		currentBehaviour = Behaviours.None;
		superSprite.SetAnimCompleteDelegate(AttackDone);
		StartCoroutine("PauseAttack");
	}
	
	IEnumerator PauseAttack()
	{
		// Timeline from the swing start: the clip freezes at 0.075 s, resumes at 0.375 s, and
		// DoDamage is broadcast at 0.775 s. The pause and resume are skipped if SetState has
		// changed the behaviour meanwhile, but DoDamage is sent regardless.
		yield return new WaitForSeconds(.075f);
		if(currentBehaviour == Behaviours.None)
		{
			superSprite.PauseAnim();
		}
		yield return new WaitForSeconds(.3f);
		if(currentBehaviour == Behaviours.None)
		{
			superSprite.UnpauseAnim();
		}
		yield return new WaitForSeconds(.4f);
		BroadcastMessage("DoDamage");
	}
	
	private void AnimateIdle () {
		switch(currentDirection)
		{
			case Direction.North: superSprite.DoAnim("SavageIdleUp"); break; 
			case Direction.South: superSprite.DoAnim("SavageIdleDown"); break; 
			case Direction.West: superSprite.DoAnim("SavageIdleLeft"); break; 
			case Direction.East: superSprite.DoAnim("SavageIdleRight"); break; 
			case Direction.NE: superSprite.DoAnim("SavageIdleUpRight"); break; 
			case Direction.NW: superSprite.DoAnim("SavageIdleUpLeft"); break; 
			case Direction.SE: superSprite.DoAnim("SavageIdleDownRight"); break; 
			case Direction.SW: superSprite.DoAnim("SavageIdleDownLeft"); break; 
		}
	}
	
	private void AnimateDead() {
	}
	
	private void Die() {
		// isDead stops a second death clip from starting until the flag is cleared again.
		if(!isDead)
		{
			currentBehaviour = Behaviours.Dead;
			isDead = true;
			superSprite.DoAnim("SavageDeath");
			superSprite.SetAnimCompleteDelegate(DeadDone);
		}
	}
	
	private void DeadDone(SuperSprite sprite)
	{
		SendMessageUpwards("DoneDead");
		superSprite.SetAnimCompleteDelegate(noDel);
	}
	
	private void AnimateRevive() {
		superSprite.DoAnim("SavageRevive");
		superSprite.SetAnimCompleteDelegate(ReviveDone);
	}
	
	private void ReviveDone(SuperSprite sprite)
	{
		SendMessageUpwards("DoneReviving");
		superSprite.SetAnimCompleteDelegate(noDel);
	}
	
	private void AttackDone(SuperSprite sprite)
	{
		SendMessageUpwards("DoneAttacking");
		superSprite.SetAnimCompleteDelegate(noDel);
	}
	
	private void noDel(SuperSprite sprite)
	{
		
	}
	#endregion
	
	#region SAVAGE Stunned
	private void Stunned()
	{
		// Blocks Update's clip replays, plays the stun clip, and after 1.75 s clears the block and
		// sends DoneBeingStunned upward.
		doingSomething = true;
		superSprite.PlayAnim("SavageStun");
		StartCoroutine("DoingSomethingReset");
	}
	
	IEnumerator DoingSomethingReset()
	{
		yield return new WaitForSeconds(1.75f);
		doingSomething = false;
		SendMessageUpwards("DoneBeingStunned");
	}
	
	private void StunDone(SuperSprite sprite)
	{
		SendMessageUpwards("DoneBeingStunned");
		superSprite.SetAnimCompleteDelegate(noDel);
	}
	#endregion
}
