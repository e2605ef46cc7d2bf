/*
 * Drives a rolling bot each frame. Unless it is stunned or returning, CheckYoSelf sets agro when
 * Hero is within range and idle otherwise, and the method for that state then runs. Agro rolls
 * toward Hero, broadcasting animateMove with the heading, and within attackRange starts the Attack
 * loop, which broadcasts Fire with that angle for EnemyAttack_SparkoBot to resolve; idle stops
 * that loop by name. Stunning swaps the audio to stunSound until StunDone restores the rolling
 * loop. GoBackToOrigin and BackAtOrigin retarget Hero to steer the bot home and back.
 */
using UnityEngine;
using System.Collections;

public class EnemyBehaviour_SparkoBot : MonoBehaviour
{
    public enum Behaviors
    {
        idle = 1,
        alert,
        agro,
        asleep,
        GoBackToOrigin,
        stunned
    }
    
    public GameObject Hero;
    public float range;
    public float damage;
    public Vector3 moveVector;
    public Vector3 knockVector;
    public float moveSpeed;
    public float attackRange;
    public bool longRangeAfterWake;
    public bool beginAttacking;
    public bool stillAttacking;
    public bool stopAttacking;
    public bool attackUnderway;
    CharacterController charController;
    public Behaviors currentBehavior = Behaviors.idle;
    bool alive = true;
    public bool flocking;
    public AudioClip stunSound;
    public AudioClip rollingSound;

    public float angle;
    
    

    void Awake()
    {
        audio.clip = rollingSound;

        audio.Play();

        // This is set before the zero check, so attackRange is 2.5 after Awake whatever the
        // inspector held, while range and moveSpeed still default to 10 and 2 when left at zero.
        attackRange = 2.5f;
        charController = GetComponent("CharacterController") as CharacterController;

        beginAttacking = false;
        stillAttacking = false;
        stopAttacking = false;
        attackUnderway = false;

        if (Hero == null)
        {
            Hero = GameObject.FindGameObjectWithTag("Hero");
        }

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
        if (Hero != null)
        {
            if (alive && !IsPaused.isPaused)
            {
                // A stunned bot skips the distance check, so it stays stunned until StunDone; a
                // returning one skips it too, so it keeps heading home until BackAtOrigin.
                if (currentBehavior != Behaviors.stunned && currentBehavior != Behaviors.GoBackToOrigin)
                {
                    CheckYoSelf();
                }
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
                    case Behaviors.GoBackToOrigin:
                        GoingBackToOrigin();
                        break;
                    case Behaviors.stunned:
                        BeStunned();
                        break;
                }
            }
        }
        else
            findHero();
    }
    /// <summary>
    /// It runs before the switch, so alert, set by BackAtOrigin, lasts only until the next frame's
    /// check turns it into agro or idle.
    /// </summary>
    void CheckYoSelf()
    {
        float distToHero = Vector3.Distance(Hero.transform.position, transform.position);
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
        if (stillAttacking)
        {
            stillAttacking = false;
        }
        // Leaving agro clears the attack flags so the next close approach starts a fresh loop.
        if (attackUnderway)
        {
            attackUnderway = false;
            StopCoroutine("Attack");
        }
    }

    void beAlert()
    {
  
    }

    void beAgro()
    {
        if (longRangeAfterWake)
        {
            range = 100;
        }

        moveVector = Hero.transform.position - transform.position;
        // This is the heading in degrees from the x/y offset, e.g. Hero directly above gives 90,
        // and Attack passes it on to Fire.
        angle = VectorToAngle(moveVector);

        // A bot going back to its origin does not stop at attackRange, so it arrives.
        if (moveVector.magnitude > attackRange || currentBehavior == Behaviors.GoBackToOrigin || GetComponent<EnemyDamage>().impact.magnitude > .2)
        {
            if (GetComponent<EnemyDamage>().impact.magnitude > .2)
            {
                moveVector = GetComponent<EnemyDamage>().impact;
                moveVector *= moveSpeed;
                moveVector *= Time.deltaTime;
                charController.Move(moveVector);
            }
            else
            {
                moveVector.Normalize();
                moveVector *= moveSpeed;
                moveVector *= Time.deltaTime;
                // While flocking, the chase step is computed but not applied, though impact pushes
                // and animateMove still happen.
                if (!flocking)
                {
                    charController.Move(moveVector);
                }
            }
            BroadcastMessage("animateMove", angle);
        }
        else if (!attackUnderway)
        {
            attackUnderway = true;
            beginAttacking = true;
            StartCoroutine("Attack");
            stillAttacking = true;
        }
    }
    IEnumerator Attack()
    {
        beginAttacking = false;
        BroadcastMessage("Fire", angle);
        // Fires every 2 seconds while attackUnderway and alive hold; started by name so beIdle
        // can stop it.
        yield return new WaitForSeconds(2f);
        if (attackUnderway && alive)
        {
            StartCoroutine("Attack");
        }
    }
    void stopDoingStuff()
    {
        alive = false;
    }

    float VectorToAngle(Vector3 vector)
    {
        float radians = Mathf.Atan2(vector.y, vector.x);

        // Mathf.Atan2 already returns within -π..π, so these loops leave its result as is;
        // (-1,0,0) gives π, then 180 degrees.
        for (; radians < -Mathf.PI; radians += (2 * Mathf.PI)) { }
        for (; radians > Mathf.PI; radians -= (2 * Mathf.PI)) { }
        return radians * (180 / Mathf.PI);
    }

    /// <summary>
    /// Retags go as Hero and hands it to EnemyAttack_SparkoBot as well, so both the chase and the
    /// range check in Fire use it.
    /// </summary>
    public void changeHero(GameObject go)
    {
        go.tag = "Hero";
        Hero = go;
        GetComponent<EnemyAttack_SparkoBot>().Hero = go;
    }

    public void findHero()
    {
        Hero = GameObject.FindGameObjectWithTag("Hero");
    }



    public void Stunned()
    {
        currentBehavior = Behaviors.stunned;
    }
    void BeStunned()
    {
        // Comparing clips swaps the sound once per stun instead of restarting it every frame.
        if (audio.clip != stunSound)
        {
            audio.Stop();
            audio.clip = stunSound;
            audio.Play();
        }
    }
    public void StunDone()
    {
        audio.Stop();
        audio.clip = rollingSound;
        audio.Play();
        Debug.Log("stun done");
        // Idle lasts one frame at most, because the next Update's CheckYoSelf picks agro or idle
        // by distance.
        currentBehavior = Behaviors.idle;
    }

    public void Flocking(bool flock)
    {
        flocking = flock;
    }

    public void AddKnock(Vector3 target)
    {
     


    }

    /// <summary>
    /// The bot heads to target, because agro chases whatever Hero holds, until BackAtOrigin; the
    /// distance check waits until then.
    /// </summary>
    public void GoBackToOrigin(GameObject target)
    {
        currentBehavior = Behaviors.GoBackToOrigin;
        Hero = target;
    }
    public void GoingBackToOrigin()
    {
        beAgro();

    }
    public void BackAtOrigin()
    {
        // Hero is found again by tag, undoing the retarget from GoBackToOrigin.
        Hero = GameObject.FindGameObjectWithTag("Hero");
        currentBehavior = Behaviors.alert;
    }
}
