/*
 * A fairy enemy that chases the Hero and explodes next to it. Awake finds the Hero by tag and
 * caches the CharacterController. While alive and not paused, Update picks idle or aggro by
 * distance and runs that state. Aggro starts Explode once the Hero is inside explodeRange, and
 * Stun starts Explode directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class MistFairy : MonoBehaviour {

	
	// Configuration
	
	public GameObject Hero;

	private Transform myTransform;	// this transform

	public float aggroRange;
	public float damage;
	public float moveSpeed;
	public float explodeRange;
	public PackedSprite FairyDude;
	public GameObject FairyMat;
	Vector3 moveVector;
	CharacterController charController;
	private bool alive = true;
	
	bool beginAttacking = false;
	private bool stillAttacking = false;
	private bool stopAttacking = false;
	
	private bool attackUnderway = false;
	public AudioClip headExplode;
	public KnockBack knockback;
	public enum Behaviors
	{
		idle=1,
		aggro=2,
		exploding=3
	}
	public Behaviors currentBehavior = Behaviors.idle;
	public bool keepChasing = true;
	

	 void Awake() 
	{
 		myTransform = transform;
 		charController = GetComponent("CharacterController") as CharacterController;  
		Hero = GameObject.FindGameObjectWithTag("Hero");
		knockback = new KnockBack();
 	}
	void Update() 
	{
 		if (alive && !IsPaused.isPaused)
		{
			CheckYoSelf();
			switch (currentBehavior) 
			{
					
			case (Behaviors.idle):
					beIdle();
					break;
			case (Behaviors.aggro):
					beAggro();			
					break;			

			}
		}
	}
	void CheckYoSelf() 
	{
		float distanceToHero = Vector3.Distance(Hero.transform.position, myTransform.position);
		
		// This runs every frame, so any behaviour set elsewhere is replaced on the next frame
		// unless alive is already false.
		if (distanceToHero < aggroRange) 
		{
			currentBehavior = Behaviors.aggro;
		} else {
			currentBehavior = Behaviors.idle;
		}
		
		
		
	}  
	
	void beIdle() 
	{
		//if he was in the middle of a cooldown, then he was attacking and lost the hero - so reset the cooldown
		if (stillAttacking) 
		{
			stillAttacking = false;
		}
		
		if (attackUnderway) 
		{
			attackUnderway=false;
		}
		
	}

	public void Stun()
	{
		currentBehavior = Behaviors.exploding;
		StartCoroutine("Explode");
	}
	
	void beAggro() 
	{
		// With aggroRange at 10, a Hero first met at 8 makes this range 100, and from then on it
		// is chased until it is more than 100 away.
		if(keepChasing)
		aggroRange = 100f;
		
		// head towards the player
		moveVector = Hero.transform.position-myTransform.position;

		if (moveVector.magnitude<aggroRange)
		{	//if close to player chase
			FairyDude.DoAnim("FairyWalk");
			getDirection(Hero.transform.position);
			moveVector.Normalize();
			moveVector *= moveSpeed;
			// Scaling by deltaTime makes moveSpeed units per second: 4 at a 0.02 s frame moves
			// 0.08.
			moveVector *= Time.deltaTime;
			charController.Move(moveVector);         
		}
		if(Vector3.Distance(Hero.transform.position, myTransform.position) < explodeRange)
		{
			currentBehavior = Behaviors.exploding;
			StartCoroutine("Explode");
		}

		
	}
	
	IEnumerator Explode()
	{
		gameObject.BroadcastMessage("StopList");
		currentBehavior = Behaviors.idle;

		// play the sound
		audio.PlayOneShot(headExplode);
		FairyDude.DoAnim("HeadExplode");
		FairyDude.SetAnimCompleteDelegate(AttackFinished);
		// StartCoroutine runs up to the first yield at once, so alive is false before the caller
		// returns.
		alive = false;
		yield return new WaitForSeconds(0.75f);
		// The damage lands only if the Hero is still within explodeRange plus 2 after the 0.75 s
		// delay.
		if(Vector3.Distance(Hero.transform.position, myTransform.position) < explodeRange + 2f)
		{
			Debug.Log("Attack Finished");
			Hero.BroadcastMessage("TakeDamage", damage);
			Hero.GetComponent<HeroHealth>().impact = knockback.Knock(gameObject, Hero)*5;
		}
		yield return new WaitForSeconds(7);
		Destroy(gameObject);
	}
	
	/// <summary>
	/// This is the sprite's completion delegate, so the collider turns off when the explode
	/// animation ends.
	/// </summary>
	void AttackFinished(SpriteBase sprite)
	{
		collider.enabled = false;
	}
	
	void getDirection(Vector3 theVector)
	{

			// A positive local x means the Hero is on that side, so the first rotation is used.
			if(transform.InverseTransformPoint(theVector).x > 0)
			{
				FairyDude.transform.rotation = new Quaternion(0f,180f,0f,0);
			}
			else
			{
				FairyDude.transform.rotation = new Quaternion(0f,0f,0,0);
			}
	}
}
