/*
 * Runs a boss as a per-frame state machine: Update dispatches on currentBehaviour to a Do method.
 * Most Do methods either change currentBehaviour at once or broadcast an animation message to
 * sngSprite and then wait in nothing, attack or defend. When a clip ends, SheelaNaGigAnimation
 * sends a Done message back up, and the Done methods read the inspector-set after fields to pick
 * the next state. Those fields chain digging, walking, attacking and idling into a loop.
 * Coroutines move the state on after fixed delays, and HornEffect and TakeDamage switch it from
 * outside. WakeUp must be called to leave the nothing state that Awake sets.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class SheelaNaGig : Entity {
    private SheelaNaGigAnimation sheelaNaGigAnimation;
    public GameObject hero;
    public GameObject Dirt;
    public GameObject Gustalach;
    public GameObject sngSprite;
    public Transform SNGMoveHere;
    public GameObject SNGShadow;
	/// <summary>
	/// DoWakeUp counts wakeWait up to wakeUpDelay in seconds; wakeWait is zeroed only in Start, so
	/// a second WakeUp skips the wait.
	/// </summary>
	public float wakeUpDelay;
    public float maxIdleTime;
    private float wakeWait;
    private float idleTime;
    public float attackingDistance;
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
    	idle = 10,
        deaf = 11
    	
    }
    public Behaviours currentBehaviour;
    /// <summary>
    /// Successor states, set in the inspector and read by the Done methods, DoIdle and DoWalk when
    /// their step ends; WakeUpUnderground overwrites behaviourAfterDigDown.
    /// </summary>
    public Behaviours bahaviourAfterDigUp;
    public Behaviours behaviourAfterDigDown;
    public Behaviours behaviourAfterAttack;
    public Behaviours behaiourAfterDefend;
    public Behaviours behaviourAfterWalk;
    public Behaviours behaviourAfterIdle;
    public Behaviours behaviourAfterDeaf;
    private string doAfterDead;
    /// <summary>
    /// A health of -1 makes the boss unhurtable: TakeDamage then only switches to defend and counts
    /// timesHit.
    /// </summary>
    public int health;
    public int horn;
    public int timesHit;
    public AudioClip walkSound;
    public AudioClip burrowUpSound;
    public AudioClip burrowDownSound;
    public AudioClip squashSound;
    public AudioClip moveUndergroundSound;
    public AudioClip attackSound;
    /// <summary>
    /// The two flags alternate, so two dig ups in a row with no dig down between them play the
    /// burrow-up sound only once, and likewise for dig down.
    /// </summary>
    private bool burrowedUp = true;
    private bool burrowedDown = true;
    /// <summary>
    /// Set once the tunnel loop sound is started, so DoWalkUnderground starts it once per tunnel
    /// run.
    /// </summary>
    private bool movingUnderground;
    private bool isDeaf;
    /// <summary>
    /// Guards DoDefend so the defence clip and its pause start once per defend, until DoneDefending
    /// clears it.
    /// </summary>
    private bool defending;
    void Start()
    {
        wakeWait = 0f;
        alive = true;
        // SetDirectionOfSprite in Update depends on this reference.
        sheelaNaGigAnimation = sngSprite.GetComponent<SheelaNaGigAnimation>();
        base.Start();
    }

    /// <summary>
    /// Falls back to the first object tagged Hero when none is set in the inspector.
    /// </summary>
    void Awake() {
        if (hero == null) {
            hero = GameObject.FindGameObjectWithTag("Hero");
        }
        currentBehaviour = Behaviours.nothing;

    }
    
	void Update () {
        
        // The facing is refreshed even while dead or paused; GetHashCode hands it over as an int,
        // which SheelaNaGigAnimation casts to its own compass enum.
        currentDirection = getDirection(this.up);
        sheelaNaGigAnimation.SetDirectionOfSprite(currentDirection.GetHashCode());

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
                case Behaviours.dead:
                    // Leaving dead before the coroutine starts means DoDead is started once rather
                    // than on every frame.
                    currentBehaviour = Behaviours.nothing;
                    StartCoroutine("DoDead");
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
                case Behaviours.deaf:
                    DoDeaf();
                    break;
            }
        }
	}
	
    public void WakeUp() {
        currentBehaviour = Behaviours.wakeUp;
        // Only this level uses the Dirt overlay, which is shown while the boss is buried.
        if (Application.loadedLevelName == "cave_sacrificeChamber_Beta")
        {
            Dirt.renderer.enabled = true;
        }
    }
    public void DoWakeUp() {
        ((Collider)GetComponent(typeof (Collider))).isTrigger = false;
        
        // With a delay of 2 at 60 frames per second, wakeWait passes 2 after about 121 frames and
        // the boss digs up.
        if (wakeWait > wakeUpDelay)
        {
            currentBehaviour = Behaviours.digUp;
            LookAtTargetNew(hero.transform.position);
            // The shadow comes back 0.7 seconds into the dig up; DoDigDown hides it again.
            StartCoroutine("ShadowDelayUp");
        }
        else
        {
            wakeWait += Time.deltaTime;
        }
    }
    public void DoNothing() {
    }
    public void DoDigUp() {
        // Cuts off a looping walk or tunnel sound before the burrow sound plays.
        if (audio.isPlaying)
        {
            audio.Stop();
        }
        if (burrowedUp)
        {
            audio.PlayOneShot(burrowUpSound);
            burrowedUp = false;
            burrowedDown = true;
        }
        if (Application.loadedLevelName == "cave_sacrificeChamber_Beta")
        {
            Dirt.renderer.enabled = false;
        }
        sngSprite.BroadcastMessage("AnimateDigUp");
        // The state stays nothing until the DigUp clip ends and DoneDiggingUp is sent back.
        currentBehaviour = Behaviours.nothing;
    }
    /// <summary>
    /// Turning the collider and character controller back on is what lets the surfaced boss be hit
    /// and move again.
    /// </summary>
    public void DoneDiggingUp() {
        currentBehaviour = bahaviourAfterDigUp;
        collider.enabled = true;
        charController.enabled = true;
    }
    
    /// <summary>
    /// With both turned off, the buried boss cannot be hit or collide.
    /// </summary>
    public void DoneDiggingDown()
    {
        currentBehaviour = behaviourAfterDigDown;
        charController.enabled = false;
        collider.enabled = false;
    }
    public void DoDigDown() {
        if (SNGShadow != null)
        {
            SNGShadow.GetComponent<MeshRenderer>().enabled = false;
        }
        if (audio.isPlaying)
        {
            audio.Stop();
        }
        if (burrowedDown)
        {
            audio.PlayOneShot(burrowDownSound);
            burrowedDown = false;
            burrowedUp = true;
        }
        // Facing the hero's position mirrored through the boss turns the sprite away from the hero
        // while burrowing.
        LookAtTargetNew(transform.position * 2 - hero.transform.position);

        // In the sacrifice chamber the boss waits in nothing, and the next state comes from
        // DoneDiggingDown when the clip ends. Elsewhere behaviourAfterDigDown is applied at once
        // and again by DoneDiggingDown.
        if (Application.loadedLevelName == "cave_sacrificeChamber_Beta")
        {
            currentBehaviour = Behaviours.nothing;
            // The dirt is shown one second later, after the boss has started sinking.
            StartCoroutine("DigDownDirtDelay");
        }
        else
        {
            currentBehaviour = behaviourAfterDigDown;
        }
        sngSprite.BroadcastMessage("AnimateDigDown");
        
        
    }
    public void WakeUpUnderground() {
        
        if (Application.loadedLevelName == "cave_sacrificeChamber_Beta")
        {
            transform.position = SNGMoveHere.transform.position;
        }
        collider.enabled = false;
        charController.enabled = false;
        
        // From a dormant nothing state the boss must dig down first. From any other state it goes
        // straight to tunnelling, and every later dig down also leads to tunnelling.
        if (currentBehaviour == Behaviours.nothing)
        {
            currentBehaviour = Behaviours.digDown;
        }
        else
        {
            currentBehaviour = Behaviours.walkUnderground;
            behaviourAfterDigDown = Behaviours.walkUnderground;
        }
    }
    public void DoWalkUnderground() {
        LookAtTargetNew(hero.transform.position);
        Walk(Time.deltaTime);
        
        if (!movingUnderground)
        {
            audio.clip = moveUndergroundSound;
            audio.Play();
            movingUnderground = true;
        }
        
        // Distance is measured in x and y only. With attackingDistance 3, the hero at (2,2) and
        // the boss at the origin, the distance is about 2.83, so the boss stops and digs up one
        // second later.
        if (Vector2.Distance(new Vector2(hero.transform.position.x, hero.transform.position.y), new Vector2(transform.position.x, transform.position.y)) < attackingDistance)
        {            
            movingUnderground = false;
            currentBehaviour = Behaviours.nothing;
            StartCoroutine("DelayBeforeDigUp");
        }
    }
    public void DoWalk() {
        LookAtTargetNew(hero.transform.position);
        WalkNew(Time.deltaTime);
        
        // Unlike the underground check, this one uses full 3D distance.
        if (Vector3.Distance(hero.transform.position, transform.position) < attackingDistance)
        {
            currentBehaviour = behaviourAfterWalk;
        }
        // BroadcastMessage on this object also reaches the sprite child, since it covers all
        // children.
        BroadcastMessage("AnimateWalk");
        if (!audio.isPlaying)
        {
            audio.clip = walkSound;
            audio.Play();
        }
    }
    /// <summary>
    /// The boss stays in attack and re-sends AnimateAttack each frame until DoneAttacking runs at
    /// the end of the Attack clip.
    /// </summary>
    public void DoAttack() {
        
        sngSprite.BroadcastMessage("AnimateAttack");
    }
    public void DoneAttacking() {
        // Damage is judged when the clip ends, so a hero who has moved beyond attackingDistance by
        // then takes none.
        if (Vector2.Distance(new Vector2(hero.transform.position.x, hero.transform.position.y), new Vector2(transform.position.x, transform.position.y)) < attackingDistance)
        {
            hero.BroadcastMessage("TakeDamage", 1);
        }
        
        currentBehaviour = behaviourAfterAttack;
    }
    
    public void DoneDefending()
    {
        currentBehaviour = behaiourAfterDefend;
        defending = false;
    }
    /// <summary>
    /// Freezes the defence clip half a second in and resumes it two seconds later, holding the pose
    /// before DefendDone can fire.
    /// </summary>
    IEnumerator DelayDefend()
    {
        yield return new WaitForSeconds(.5f);
        sngSprite.GetComponent<SuperSprite>().PauseAnim();
        yield return new WaitForSeconds(2f);
        sngSprite.GetComponent<SuperSprite>().UnpauseAnim();
    }

    
    public void DoIdle() {
        idleTime += Time.deltaTime;
        if (idleTime >= maxIdleTime)
        {
            // Resetting to zero makes every idle period last the full maxIdleTime; with 1.5, the
            // boss idles about 1.5 seconds before moving on.
            idleTime = 0f;
            currentBehaviour = behaviourAfterIdle;
        }
    }
    public void DoDefend() {
        // While deafened, no defence is played and the state stays defend.
        if (!isDeaf && !defending)
        {
            defending = true;
            sngSprite.BroadcastMessage("AnimateDefend");
            StartCoroutine(DelayDefend());
        }
    }
    /// <summary>
    /// Waits out the squash clip before removing the boss, then signals the named scene objects
    /// through AccessObject and plays the quest win sound.
    /// </summary>
    public IEnumerator DoDead() {


        audio.PlayOneShot(squashSound);
        yield return new WaitForSeconds(squashSound.length);
        DestroyImmediate(this.gameObject);
        AccessObject.Access("Thwomp", "TurnOn");
        AccessObject.Access("RockPuzzle", "MoveUp");
        AccessObject.Access("BloodGroove", "AnimateBlood");
        GameObject.FindGameObjectWithTag("GameManager").GetComponent<QuestManager>().PlayWinSound();
    }
    
    public void DoDeaf()
    {
        // Runs for one frame. isDeaf blocks DoDefend until DoneDeafened, sent when the Deafened
        // clip ends, restores behaviourAfterDeaf.
        sngSprite.BroadcastMessage("AnimateDeafened");
        isDeaf = true;
        currentBehaviour = Behaviours.nothing;
    }
    
    public void DoneDeafened()
    {
        isDeaf = false;
        currentBehaviour = behaviourAfterDeaf;
    }
    public void HornEffect()
    {
        // The first blow deafens the boss and then sends it walking. In wasteland_deadEnd_Beta the
        // second and later blows start the final sequence; in other levels later blows only raise
        // the count.
        horn ++;
        if (horn == 1)
        {
            StartCoroutine("AfterFirstDeaf");
        }
        else if (horn >= 2 && (Application.loadedLevelName == "wasteland_deadEnd_Beta"))
        {
            StartCoroutine("FinalHornBlow");
        }
    }
    public void TakeDamage(int damage) {
        // With health -1, a hit switches to defend and counts once; further hits while already
        // defending change nothing.
        if (health == -1 && currentBehaviour != Behaviours.defend)
        {
            currentBehaviour = Behaviours.defend;
            timesHit += 1;
        }
        else if (health > 0)
        {
            if (currentBehaviour == Behaviours.idle || currentBehaviour == Behaviours.attack || currentBehaviour == Behaviours.walk)
            {
                health -=damage;
                if (health <= 0)
                {
                    currentBehaviour = Behaviours.dead;
                }
            }
        }
    }
    
    /// <summary>
    /// Turns to Gustalach, stays deafened 1.5 seconds, then digs down and hands control back to the
    /// hero.
    /// </summary>
    IEnumerator FinalHornBlow()
    {
        yield return new WaitForSeconds(.7f);
        LookAtTargetNew(Gustalach.transform.position);
        currentBehaviour = Behaviours.deaf;
        yield return new WaitForSeconds(1.5f);
        currentBehaviour = Behaviours.digDown;
        Hero.heroIsActive = true;
        yield return new WaitForSeconds(2.5f);
    }

    /// <summary>
    /// Sets walk one second after deafening, independently of when DoneDeafened fires.
    /// </summary>
    IEnumerator AfterFirstDeaf()
    {
        yield return new WaitForSeconds(.75f);
        currentBehaviour = Behaviours.deaf;
        yield return new WaitForSeconds(1f);
        currentBehaviour = Behaviours.walk;
    }

    /// <summary>
    /// DoWalkUnderground starts this, so the boss sits still underground for a second before
    /// surfacing.
    /// </summary>
    IEnumerator DelayBeforeDigUp()
    {
        yield return new WaitForSeconds(1f);
        currentBehaviour = Behaviours.digUp;
    }
    
    IEnumerator DigDownDirtDelay()
    {
        yield return new WaitForSeconds(1);
        Dirt.renderer.enabled = true;
    }
    /// <summary>
    /// Forwards any message name to the sprite, so a clip can be triggered from outside.
    /// </summary>
    public void WhatToAnimate(string thingToAnimate)
    {
        sngSprite.BroadcastMessage(thingToAnimate);
    }
    
    IEnumerator ShadowDelayUp()
    {
        yield return new WaitForSeconds(.7f);
        if (SNGShadow != null)
        {
            SNGShadow.GetComponent<MeshRenderer>().enabled = true;
        }
    }
}
