/*
 * Forwards walk, idle and attack requests by animation name to the SuperSprite on the same object,
 * which is fetched in Awake.
 */
using UnityEngine;

public class CharacterAnimation : MonoBehaviour {
	
	private SuperSprite superSprite;
	
	// Use this for initialization
	void Awake () {
	
		superSprite = GetComponent<SuperSprite>();
	
	}
	
	public void AnimateWalk()
	{
		superSprite.DoAnim("Walk");
	}
	
	public void AnimateIdle()
	{
		superSprite.DoAnim("Idle");
	}
	
	public void AnimateAttack()
	{
		superSprite.DoAnim("Attack");
	}
}
