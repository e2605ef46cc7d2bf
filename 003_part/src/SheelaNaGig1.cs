/*
 * Runs a simpler version of the same boss state machine. Update dispatches on currentBehaviour
 * each frame, the Do methods broadcast animation messages to sngSprite, and DoneDigging and
 * DoneAttacking read the after fields to pick the next state. Start forces health to 1 and Awake
 * fixes the speed at 3. Walking near the hero wakes the first Interactive object and sends the
 * boss underground. Tunnelling brings it back up within one unit of the hero, and idling always
 * ends in a dig down.
 */
using UnityEngine;

public class SheelaNaGig1 : Entity {
    public GameObject sngSprite;
    private GameObject hero;
    public float wakeUpDelay;
    public float maxIdleTime;
    private float wakeWait;
    private float idleTime;
    public enum Behaviours { 
    	nothing=1, 
    	digUp = 2, 
    	digDown  = 3, 
    	attack = 4,
    	defend = 5,
    	dead = 6,
    	walk = 7,
    	wakeUp = 8,
    	walkUnderground = 9,
    	idle = 10
    	
    }
    public Behaviours currentBehaviour;
    public Behaviours bahaviourAfterDigUp;
    public Behaviours behaviourAfterDigDown;
    public Behaviours behaviourAfterAttack;
    private string doAfterDead;
    public int health;
    public AudioClip walkSound;
    public AudioClip burrowUpSound;
    public AudioClip burrowDownSound;
    public AudioClip squashSound;
    public AudioClip moveUndergroundSound;
    public AudioClip attackSound;
    /// <summary>
    /// Neither flag is set back to true here, so each burrow sound plays only on this object's
    /// first dig up and first dig down.
    /// </summary>
    private bool burrowedUp = true;
    private bool burrowedDown = true;

    void Start()    
    {
        // Overrides any inspector value, so one point of damage in TakeDamage is enough to kill.
        health = 1;
        wakeWait = 0f;
        alive = true;
        base.Start();        
    }

    void Awake() {
        if (hero == null) {
            hero = GameObject.FindGameObjectWithTag("Hero");
        }
        currentBehaviour = Behaviours.nothing;
        // Sets the inherited speed field before Start runs.
        speed = 3;
    }
    
	void Update () 
	{	
	// Draws the facing vector in the scene view.
	Debug.DrawLine (transform.position, transform.position + up, Color.red);
        
        if (alive && !IsPaused.isPaused)
        {
            switch (currentBehaviour)
            {
                case Behaviours.nothing:
                    DoNothing();
                    break;
                case Behaviours.idle:
                    DoIdle();
                    break;
                case Behaviours.digUp:
                    DoDigUp();
                    break;
                case Behaviours.digDown:
                    DoDigDown();
                    break;
                case Behaviours.attack:
                    DoAttack();
                    break;
                // DoDead runs straight from Update and destroys the object, so it does not run a
                // second time.
                case Behaviours.dead:
                    DoDead();
                    break;
                case Behaviours.defend:
                    DoDefend();
                    break;
                case Behaviours.walk:
                    DoWalk();
                    break;
                case Behaviours.wakeUp:
                    DoWakeUp();
                    break;
                case Behaviours.walkUnderground:
                    DoWalkUnderground();
                    break;
            }
        }
	}
	
    public void WakeUp() {
        currentBehaviour = Behaviours.wakeUp;
    }
    public void DoWakeUp() {

        // Same frame-time counter as the main boss; wakeWait is zeroed only in Start.
        if (wakeWait > wakeUpDelay)
        {
            currentBehaviour = Behaviours.digUp;
            LookAtTargetNew(hero.transform.position);
            Debug.Log("SNG activated");
        }
        else
        {
            wakeWait += Time.deltaTime;
        }
    }
    public void DoNothing() {
    }
    /// <summary>
    /// The state stays digUp and AnimateDigUp is re-sent each frame; only DoneDigging moves it on.
    /// </summary>
    public void DoDigUp() {
        if (burrowedUp)
        {
            audio.PlayOneShot(burrowUpSound);
            burrowedUp = false;
            Debug.Log("in dig up");
        }
        Debug.Log("Digging Up");
        sngSprite.BroadcastMessage("AnimateDigUp");
        Debug.Log ("burrow=" +burrowedUp);
    }
    public void DoneDigging() {
        currentBehaviour = bahaviourAfterDigUp;
        Debug.Log ("DoneDigging");
        // Turning the collider back on makes the surfaced boss hittable.
        collider.enabled = true;
    }
    public void DoDigDown() {
        if (burrowedDown)
        {
            audio.PlayOneShot(burrowDownSound);
            burrowedDown = false;
            Debug.Log("in dig down");
        }
        Debug.Log("Digging Down");
        sngSprite.BroadcastMessage("AnimateDigDown");
        // The next state is applied in the same frame the clip is requested, without waiting for
        // the clip to end.
        currentBehaviour = behaviourAfterDigDown;
    }
    public void WakeUpUnderground() {
        Debug.Log("Wake Up Underground");
        currentBehaviour = Behaviours.walkUnderground;
        // This also turns every later dig down into tunnelling.
        behaviourAfterDigDown = Behaviours.walkUnderground;
    }
    public void DoWalkUnderground() {
        Debug.Log("Move Underground");
        LookAtTargetNew(hero.transform.position);
        WalkNew(Time.deltaTime);
        // A planar x-y distance under 1 ends tunnelling. With the hero at (0.6,0.6) and the boss
        // at the origin, the distance is about 0.85, so the boss digs up.
        if (Vector2.Distance(new Vector2(hero.transform.position.x, hero.transform.position.y), new Vector2(transform.position.x, transform.position.y)) < 1)
        {
            currentBehaviour = Behaviours.digUp;
        }
    }
    public void DoWalk() {
        Walk(Time.deltaTime);
        // Within 10 units, the boss wakes the first object tagged Interactive and goes
        // underground.
        if (Vector3.Distance(hero.transform.position, transform.position) < 10f)
        {
            GameObject go = GameObject.FindGameObjectWithTag("Interactive");
            go.BroadcastMessage("WakeUp");
            currentBehaviour = Behaviours.digDown;
        }
        BroadcastMessage("AnimateWalk");
        if (!audio.isPlaying)
        {
        	audio.clip = walkSound;
        	audio.Play();
        }
    }
    public void DoAttack() {
        Debug.Log("Attack");
        sngSprite.BroadcastMessage("AnimateAttack");
    }
    public void DoneAttacking() {
        Debug.Log("Done Attacking");
        currentBehaviour = behaviourAfterAttack;
    }
    public void DoIdle() {
        Debug.Log("Idle");
        idleTime += Time.deltaTime;
        if (idleTime >= maxIdleTime)
        {
            idleTime = 0f;
            // Idling always ends in a dig down here, whatever the after fields hold.
            currentBehaviour = Behaviours.digDown;
        }
    }
    public void DoDefend() {
        Debug.Log("Defend");
        sngSprite.BroadcastMessage("AnimateDefend");
    }
    public void DoDead() {
        DestroyImmediate(this.gameObject);
        AccessObject.Access("Thwomp", "TurnOn");
        AccessObject.Access("RockPuzzle", "MoveUp");
        AccessObject.Access("BloodGroove", "AnimateBlood");
    }
    public void TakeDamage(int damage) {
        Debug.Log("Take Damage");
        // Damage only lands while the boss is idle or attacking; with health 1, a single hit of 1
        // sets dead.
        if (currentBehaviour == Behaviours.idle || currentBehaviour == Behaviours.attack)
        {
            health -= damage;
            if (health <= 0)
            {
                currentBehaviour = Behaviours.dead;
            }
        }
    }
}
