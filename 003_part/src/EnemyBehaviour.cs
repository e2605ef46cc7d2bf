/*
 * Runs an enemy's per-frame state machine: while alive and not paused, Update dispatches on
 * currentBehavior. Idle waits out a timer before turning alert, alert picks agro or idle by
 * distance to Hero, and agro chases Hero through the CharacterController until within attackRange,
 * then starts the Attack loop. Attack broadcasts FireProjectile, which EnemyAttack handles, every
 * 3 seconds. Stunned halts the loop and StunDone returns to idle, whose timer then clears the
 * attack flags. stopDoingStuff ends everything by clearing alive.
 */
using UnityEngine;
using System.Collections;

public class EnemyBehaviour : MonoBehaviour
{

    public enum Behaviors
    {
        idle = 1,
        alert,
        agro,
        asleep,
        stunned
    }

    public GameObject Hero;
    public float range;
    public float damage;
    public Vector3 moveVector;
    public float moveSpeed;
    public float attackRange;
    public bool longRangeAfterWake;
    public bool beginAttacking;
    public bool stillAttacking;
    public bool stopAttacking;
    public bool attackUnderway;

    bool alive = true;
    CharacterController charController;
    public Behaviors currentBehavior = Behaviors.idle;
    /// <summary>
    /// Seconds idle must last before alert; idlingTime counts up toward it by Time.deltaTime, so at
    /// 60 fps about 60 frames pass.
    /// </summary>
    float idleTime = 1;
    float idlingTime;

    Transform myTransform;


    void Awake()
    {
        myTransform = transform;
        charController = GetComponent("CharacterController") as CharacterController;

        beginAttacking = false;
        stillAttacking = false;
        stopAttacking = false;
        attackUnderway = false;

        if (Hero == null)
        {
            Hero = GameObject.FindGameObjectWithTag("Hero");
        }

        // A zero inspector value counts as unset, so range becomes 10, moveSpeed 2 and attackRange
        // 2.
        if (range == 0)
        {
            range = 10;
        }
        if (moveSpeed == 0)
        {
            moveSpeed = 2;
        }
        if (attackRange == 0)
        {
            attackRange = 2;
        }
    }

    void Update()
    {
        if (alive && !IsPaused.isPaused)
        {
            switch (currentBehavior)
            {
                case Behaviors.idle:
                    beIdle();
                    break;
                case Behaviors.alert:
                    beAlert();
                    break;
                case Behaviors.agro:
                    beAgro();
                    break;
                case Behaviors.stunned:
                    beStunned();
                    break;
            }
        }
    }
    void CheckYoSelf()
    {
        float distToHero = Vector3.Distance(Hero.transform.position, myTransform.position);
        if (distToHero < range)
        {
            currentBehavior = Behaviors.agro;

        }
        else
        {
            currentBehavior = Behaviors.idle;
        }
    }
    void beIdle()
    {

        if (idlingTime >= idleTime)
        {
            idlingTime = 0;
            if (stillAttacking)
            {
                stillAttacking = false;
            }
            // Stunned stops the coroutine but leaves attackUnderway true, so this reset is what
            // lets agro start a new Attack loop after a stun.
            if (attackUnderway)
            {
                attackUnderway = false;
            }
            currentBehavior = Behaviors.alert;
        }
        else
            idlingTime += Time.deltaTime;
    }

    void beAlert()
    {
        float distToHero = Vector3.Distance(Hero.transform.position, myTransform.position);
        if (distToHero < range)
        {
            currentBehavior = Behaviors.agro;

        }
        else
        {
            currentBehavior = Behaviors.idle;
        }


    }
    void beAgro()
    {
        // beAlert reads range, so this wider range applies once the enemy leaves agro and passes
        // through alert again.
        if (longRangeAfterWake)
        {
            range = 100;
        }

        moveVector = Hero.transform.position - myTransform.position;

        //this moves the golem toward the hero if it hasnt reached it.
        
        if (moveVector.magnitude > attackRange || GetComponent<EnemyDamage>().impact.magnitude > .2)
        {
            // An impact above 0.2 overrides the chase, and the enemy moves along impact without
            // normalising it. For example, impact (1,0,0), moveSpeed 2 and deltaTime 0.02 give a
            // 0.04 step.
            if (GetComponent<EnemyDamage>().impact.magnitude > .2)
            {
                moveVector = GetComponent<EnemyDamage>().impact;
                moveVector *= moveSpeed;
                moveVector *= Time.deltaTime;

            }
            else
            {
                moveVector.Normalize();
                moveVector *= moveSpeed;
                moveVector *= Time.deltaTime;
            }

            charController.Move(moveVector);
        }
        else if (!attackUnderway)
        {
            attackUnderway = true;
            beginAttacking = true;
            StartCoroutine(Attack());
            stillAttacking = true;
        }
    }
    IEnumerator Attack()
    {
        beginAttacking = false;
        BroadcastMessage("FireProjectile");
        yield return new WaitForSeconds(3);
        if (attackUnderway && alive)
        {
            StartCoroutine(Attack());
        }
    }
    void stopDoingStuff()
    {
        alive = false;
        BroadcastMessage("ResetProjectiles");
        DisableProjectiles();
    }
    void DisableProjectiles()
    {
        
    }
    void beStunned()
    {
    }
    
    public void Stunned()
    {
        currentBehavior = Behaviors.stunned;
        StopAllCoroutines();
    }
	public void StunDone()
	{
		currentBehavior = Behaviors.idle;
	}
}
