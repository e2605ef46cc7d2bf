using UnityEngine;

public class TrollAnimation : MonoBehaviour {
	
	private bool isDead;
	SuperSprite ss;
	
	// Use this for initialization
	void Awake () {
		ss = GetComponent<SuperSprite>();
	}
	
	void animateWakeUp () {
		ss.DoAnim("WakeUp");
		ss.SetAnimCompleteDelegate(wakeUpDone);
	}
	
	/// <summary>
	/// Angle is in degrees, -180 to 180, from TrollBehaviour.getAngle. A y rotation of 180 mirrors
	/// the sprite. For example, -45 plays WalkDown turned 180, and -135 plays WalkDown unturned.
	/// </summary>
	void animateWalk (float angle) { //controls the direction that the enemy is facing and the animations based on it//
		if (angle <= 0f) {
			ss.DoAnim("WalkDown");
			if (angle >= -90f) { //if more or equal to -90//
				transform.eulerAngles = new Vector3(0, 180, 0); //rotate with those coordinates (y axis)//
			} else {
				transform.eulerAngles = new Vector3(0, 0, 0); //rotate with those coordinates (y axis)//
			}
		} else { // if it's not smaller or equal to 0, walk up//
			ss.DoAnim("WalkUp");
			if (angle <= 90f) { //Rotate up if less than 90, rotate right if greater than 90//
				transform.eulerAngles = new Vector3(0, 0, 0); 
			} else {
				transform.eulerAngles = new Vector3(0, 180, 0);
			}
		}
	}

	void animateAttack (float angle) {
		// The down threshold here is 10 rather than 0, so angles in (0, 10] still play AttackDown.
		if (angle <= 10f) {
			ss.DoAnim("AttackDown");
			if (angle >= -90f) {
				transform.eulerAngles = new Vector3(0, 180, 0);
			} else {
				transform.eulerAngles = new Vector3(0, 0, 0);
			}
		} else {
			ss.DoAnim("AttackUp");
			if (angle <= 90f) {
				transform.eulerAngles = new Vector3(0, 0, 0);
			} else {
				transform.eulerAngles = new Vector3(0, 180, 0);
			}
		}
		ss.SetAnimCompleteDelegate(attackDone);
	}

	/// <summary>
	/// Sets no rotation, so the troll keeps the facing from its last walk or attack.
	/// </summary>
	void AnimateRangedAttack(float angle)
	{
		if (angle <= 0f) {
			ss.DoAnim("RangedDown");
		} else {
			ss.DoAnim("RangedUp");
		}
		ss.SetAnimCompleteDelegate(RangedDone);
	}

	void AnimateRecover(float angle)
	{
		if (angle <= 0f) {
			ss.DoAnim("MeleeRecoverDown");
		} else {
			ss.DoAnim("MeleeRecoverUp");
		}
		ss.SetAnimCompleteDelegate(RecoverDone);
	}

	void AnimateRest(float angle)
	{
		if (angle <= 0f) {
			ss.DoAnim("MeleeRestDown");
		} else {
			ss.DoAnim("MeleeRestUp");
		}
		ss.SetAnimCompleteDelegate(RestDone);
	}

	/// <summary>
	/// Completion handlers swap this in, so the end of a later animation does not repeat their
	/// message.
	/// </summary>
	void noDelegate(SuperSprite sprite) {
	}
	void wakeUpDone(SuperSprite sprite) {
		// Reaches TrollBehaviour on this object or a parent, which switches the troll to agro.
		SendMessageUpwards("theSleeperHasAwoken");
		ss.SetAnimCompleteDelegate(noDelegate);
	}

	void attackDone(SuperSprite sprite) {
		SendMessageUpwards("TrollIsResting");
		ss.SetAnimCompleteDelegate(noDelegate);
	}

	void RangedDone(SuperSprite sprite)
	{
		SendMessageUpwards("trollCanAttackAgain");
		ss.SetAnimCompleteDelegate(noDelegate);
	}

	void RecoverDone(SuperSprite sprite)
	{
		SendMessageUpwards("trollCanAttackAgain");
		ss.SetAnimCompleteDelegate(noDelegate);
	}

	void RestDone(SuperSprite sprite)
	{
	}

	void Die()
	{
		ss.DoAnim("Death");
	}
}
