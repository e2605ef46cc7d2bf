/*
 * Turns the hero's current action, facing and held item into sprite animations on a SuperSprite
 * component. Integer state arrives through SetState, and each frame Update replays that stored
 * state through Animate. Animate hands off to a helper that picks an animation name from the
 * direction and the item. The sword combo and the bounce set doingSomething, which stops Update
 * from calling Animate until the flag is cleared. Walk and Idle snap the sprite back to its
 * starting local position, undoing the lunge a sword attack applies, and completion callbacks
 * report finished attacks and bounces to ancestors through SendMessageUpwards.
 */
using UnityEngine;

/// <summary>
/// For control of animations on the sprites
/// </summary>
public class HeroAnimation : MonoBehaviour
{
    /// <summary>
    /// Different actions available to the Hero to perform
    /// </summary>
    public enum Action
    {
        /// <summary>
        /// The numbers matter because SetState casts raw integers into this enum. Values 5, 6 and 8
        /// have no member, and Shoot and None have no case in Animate, so any of these makes
        /// Animate call nothing.
        /// </summary>
        Idle = 0,
        Walk = 1,
        Attack = 2,
        Die = 3,
        MoveObject = 4,
        Hammer = 7,
        Roll = 9,
        Shoot = 10,
        Spin = 11,
		None = 12,
		Bounce = 13
    };
    
    /// <summary>
    /// Direction that hero sprite will face
    /// </summary>
    public enum Direction
    {
        /// <summary>
        /// SetState casts raw integers here too. 0 has no member, and NONE or any unnamed value
        /// matches no case in the animation switches, so no animation call is made for it.
        /// </summary>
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
	
	/// <summary>
	/// Start and SetState cast integers into this enum, so the numbers must match what callers
	/// send. An item outside these three makes Walk and Idle pick no animation, and Attack start
	/// none.
	/// </summary>
	enum Item {
		none = 0,
		Sword = 1,
		Hurley = 2
	}
    
    /// <summary>
    /// Written by SetState and Walk, and read by Update every frame.
    /// </summary>
    public Direction currentDirection = Direction.South;

    public GameObject Hero;
    public bool Available;
    /// <summary>
    /// Defaults to Idle because Idle is 0; in this class it changes only through SetState.
    /// </summary>
    public Action currentAction;
     
    public GameObject finisherEffect;
    private PackedSprite finisher;

    /// <summary>
    /// Latches on the first Die call so the death animation starts only once.
    /// </summary>
    bool alive = true;
    private SuperSprite superSprite;
	
	private Item currentItem = 0;

    /// <summary>
    /// The sword combo stage, from 0 to 3. Stages 0 and 2 play the plain swing, 1 plays a thrust
    /// and 3 plays the finisher. swordAttack advances it and wraps it back to 0 after 3.
    /// </summary>
    public int whichRhythmToAnimate;
    /// <summary>
    /// While true, Update stops re-issuing animations. swordAttack and BounceBack set it, and
    /// within this class only BounceDone sets it back to false.
    /// </summary>
    public bool doingSomething;
    
    
    /// <summary>
    /// Local position taken in Start, the spot SetDefaultPos returns to after a lunge.
    /// </summary>
    private Vector3 origPos;

    void Start()
    {   
        origPos = transform.localPosition; 
        doingSomething = false;   
        whichRhythmToAnimate = 0; 
        superSprite = GetComponent<SuperSprite>();
		// Reads the Hero component's item as an integer through GetHashCode and casts it to Item,
		// so the two are matched by number, not by name.
		int itemNum = Hero.GetComponent<Hero>().currentItem.GetHashCode();
		currentItem = (Item)itemNum;
    }

    /// <summary>
    /// Gets the state from the hero object and animates accordingly
    /// </summary>
    /// <param name="theAction"></param>
    /// <param name="theDirection"></param>
    /// <param name="theItem"></param>
    public void SetState(int theAction, int theDirection, int theItem) 
    {
        // There is no range check: out-of-range integers are stored as they are and simply match
        // no case later.
        currentDirection = (Direction) theDirection;
        currentAction = (Action) theAction;
		currentItem = (Item)theItem;
    }

    void Update()
    {
        // Drive animation from the member variables instead of externally set.
        if (!doingSomething) {
            // Animate runs every frame with the stored state, so Walk and Idle broadcast their
            // messages and request their animation again on every frame. The doingSomething gate
            // is what stops one-shot animations from being restarted.
            Animate(currentAction, currentDirection, currentItem);
        }
    }

	/// <summary>
    /// Tells the hero animation to do something based on the Action provided
    /// </summary>
    /// <param name="theAction"></param>
    private void Animate(Action theAction, Direction theDirection, Item theItem)
    {        
        switch (theAction)
        {
            case Action.Walk:
                Walk(theDirection, theItem);
                break;
            case Action.Attack:
                Attack(theDirection, theItem);
                break;
            case Action.Idle:
                Idle(theDirection, theItem);
                break;
            case Action.Die:
                Die();
                break;
            case Action.MoveObject:
                // MoveObject and Hammer play a single animation whatever the direction or item.
                superSprite.DoAnim("GravGlove");
                break;
            case Action.Hammer:
                superSprite.DoAnim("Hammer");
                break;
            case Action.Roll:
                Roll(theDirection);
                break;
            case Action.Spin:
                Spin();
                break;       
			case Action.Bounce:
				BounceBack(theDirection);
				break;
        }
    }

    /// <summary>
    /// Animate the Hero sprite to walk in the direction provided
    /// </summary>
    /// <param name="walkDirection"></param>    
	/// <param name="item"></param>
    void Walk(Direction walkDirection, Item item) {
        // Resets x and y first, so any lunge left by a sword attack is cleared before the walk
        // animation starts.
        SetDefaultPos();	
        // BroadcastMessage reaches the Hero object and all of its children, and this happens on
        // every frame of walking.
        Hero.BroadcastMessage("StartMoving");
		currentDirection = walkDirection;
		// The item picks the animation family: Sword uses the plain names, none adds the NoItem
		// suffix, and Hurley adds the Ranged prefix. Direction NONE selects nothing.
		if (item == Item.Sword) {
			switch (walkDirection)
			{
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
		} else if (item == Item.none) {
			switch (walkDirection)
			{
				case Direction.North:
	                superSprite.DoAnim("WalkUpNoItem");                
	                break;
	            case Direction.South:
	                superSprite.DoAnim("WalkDownNoItem");                
	                break;
	            case Direction.West:
	                superSprite.DoAnim("WalkLeftNoItem");                
	                break;
	            case Direction.East:
	                superSprite.DoAnim("WalkRightNoItem");                
	                break;
	            case Direction.NE:
	                superSprite.DoAnim("WalkUpRightNoItem");                
	                break;
	            case Direction.NW:
	                superSprite.DoAnim("WalkUpLeftNoItem");                
	                break;
	            case Direction.SE:
	                superSprite.DoAnim("WalkDownRightNoItem");                
	                break;
	            case Direction.SW:
	                superSprite.DoAnim("WalkDownLeftNoItem");                
	                break;
	        }
		} else if (item == Item.Hurley) {
			switch (walkDirection)
			{
				case Direction.North:
	                superSprite.DoAnim("RangedWalkUp");                
	                break;
	            case Direction.South:
	                superSprite.DoAnim("RangedWalkDown");                
	                break;
	            case Direction.West:
	                superSprite.DoAnim("RangedWalkLeft");                
	                break;
	            case Direction.East:
	                superSprite.DoAnim("RangedWalkRight");                
	                break;
	            case Direction.NE:
	                superSprite.DoAnim("RangedWalkUpRight");                
	                break;
	            case Direction.NW:
	                superSprite.DoAnim("RangedWalkUpLeft");                
	                break;
	            case Direction.SE:
	                superSprite.DoAnim("RangedWalkDownRight");                
	                break;
	            case Direction.SW:
	                superSprite.DoAnim("RangedWalkDownLeft");                
	                break;
	        }
		}
    }
    /// <summary>
    /// Animate the hero to attack in the direction given. 
    /// </summary>
    /// <param name="attackDirection"></param>
	/// <param name="currentItem"></param>
    private void Attack(Direction attackDirection, Item currentItem) {
        // With no item, no attack animation starts, but the completion callback below is still
        // registered.
        if (currentItem == Item.Sword) {
            swordAttack(attackDirection);
        } else if (currentItem == Item.Hurley) {
            rangedAttack(attackDirection);
        }
        // AttackDone is registered as the completion callback on every call, and it sends
        // attackComplete upward.
        superSprite.SetAnimCompleteDelegate(new SuperSprite.AnimCompleteDelegate(AttackDone));
    }

    private void swordAttack(Direction attackDirection) {
        // Runs once per attack. Setting the flag stops Update from calling Animate again, so the
        // swing is not restarted every frame.
        if (!doingSomething) {
            doingSomething = true;            
             // don't let these be interupted
            if (whichRhythmToAnimate != 3) {
            	switch (attackDirection) {
                    case Direction.North:
                        transform.Translate(new Vector3(0.0f, 1.0f, 0.0f), Space.Self);			                
                        break;
                    case Direction.South:
                        transform.Translate(new Vector3(0.0f, -1.0f, 0.0f), Space.Self);			                
                        break;
                    case Direction.West:
                        transform.Translate(new Vector3(-1f, 0.0f, 0.0f), Space.Self);			                
                        break;
                    case Direction.East:
                        transform.Translate(new Vector3(0.48f, 0.0f, 0.0f), Space.Self);			                
                        break;
                    case Direction.NE:
                        transform.Translate(new Vector3(0.707f, 0.707f, 0.0f), Space.Self);
                        break;
                    case Direction.NW:
                        transform.Translate(new Vector3(-0.707f, 0.707f, 0.0f), Space.Self);			                
                        break;
                    case Direction.SE:
                        transform.Translate(new Vector3(0.707f, -0.507f, 0.0f), Space.Self);			                
                        break;
                    case Direction.SW:
                    	// SW moves diagonally only on the thrust stage (1); on stages 0 and 2 it
                    	// moves straight left.
                    	if (whichRhythmToAnimate ==1) {
                    		transform.Translate(new Vector3(-1.0f, -1.0f, 0.0f), Space.Self);	
                    	} else {
                    		transform.Translate(new Vector3(-1.0f, 0, 0.0f), Space.Self);
                    	}		                
                        break;
                }
		    }
            // Stage 0 is silent; stage 2 also asks this object and its ancestors to play the
            // rhythm sound, passing the stage number.
            if ( whichRhythmToAnimate == 0 || whichRhythmToAnimate == 2 ) {                
                if ( whichRhythmToAnimate == 2) {                
                    SendMessageUpwards("rhythmAttackSound", whichRhythmToAnimate);
                }
            	switch (attackDirection)
	            {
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
	                    superSprite.DoAnim("AttackDownLeft");                
	                    break;
	            } 
            } else if (whichRhythmToAnimate == 1) {
                  // The thrust stage always sends the sound message, with stage number 1.
                  SendMessageUpwards("rhythmAttackSound", whichRhythmToAnimate);
            	  switch (attackDirection)
                { 
                    case Direction.North:
                        superSprite.DoAnim("ThrustUp");                
                        break;
                    case Direction.South:
                        superSprite.DoAnim("ThrustDown");                
                        break;
                    case Direction.West:
                        superSprite.DoAnim("ThrustLeft");                
                        break;
                    case Direction.East:
                        superSprite.DoAnim("ThrustRight");                
                        break;
                    case Direction.NE:
                        superSprite.DoAnim("ThrustUpRight");                
                        break;
                    case Direction.NW:
                        superSprite.DoAnim("ThrustUpLeft");                
                        break;
                    case Direction.SE:
                        superSprite.DoAnim("ThrustDownRight");                
                        break;
                    case Direction.SW:
                        superSprite.DoAnim("ThrustDownLeft");                
                        break;
                }                    
                 
            } else if (whichRhythmToAnimate == 3) {
                 // The finisher also sends the sound message, with stage number 3.
                 SendMessageUpwards("rhythmAttackSound", whichRhythmToAnimate);
            	 switch (attackDirection)
                 {
                    case Direction.North: 
                	    superSprite.DoAnim("FinishUp");		                
                        break;
                    case Direction.South:	                    
	                    superSprite.DoAnim("FinishDown");
		                break;
		            case Direction.West:
		                superSprite.DoAnim("FinishLeft");	                
		                break;
		            case Direction.East:	                
		                superSprite.DoAnim("FinishRight");
		                break;
		            case Direction.NE:	                    
		                superSprite.DoAnim("FinishUpRight");
		                break;
		            case Direction.NW:	                    
		                superSprite.DoAnim("FinishUpLeft");
		                break;
		            case Direction.SE:
	                    superSprite.DoAnim("FinishDownRight");
                        break;
		            case Direction.SW:
	                    superSprite.DoAnim("FinishDownLeft");
                        break;
		        }
            }
            // The stage advances only while the parent's Hero is rhythm attacking; otherwise the
            // next sword attack replays the same stage.
            if (transform.parent.GetComponent<Hero>().rhythmAttacking) {
                whichRhythmToAnimate++;

                // Example: stages run 0, 1, 2, 3. After the finisher the increment gives 4, which
                // wraps to 0 and sets Damage to 1 on the Hero field's component, not on the
                // parent's component read above.
                if (whichRhythmToAnimate > 3) {
                    whichRhythmToAnimate = 0;
                    Hero.GetComponent<Hero>().Damage = 1;
                }
            } 
        }
    }

    private void rangedAttack(Direction attackDirection) {
        // There is no doingSomething guard here, so while the action stays Attack the ranged
        // animation is requested on every frame.
        switch (attackDirection)
        {
            case Direction.North:
                superSprite.DoAnim("RangedUp");                
                break;
            case Direction.South:
                superSprite.DoAnim("RangedDown");                 
                break;
            case Direction.West:
                superSprite.DoAnim("RangedLeft");                
                break;
            case Direction.East:
                superSprite.DoAnim("RangedRight");                
                break;
            case Direction.NE:
                superSprite.DoAnim("RangedUpRight");                
                break;
            case Direction.NW:
                superSprite.DoAnim("RangedUpLeft");                
                break;
            case Direction.SE:
                superSprite.DoAnim("RangedDownRight");                
                break;
            case Direction.SW:
                superSprite.DoAnim("RangedDownLeft");                
                break;
        } 
    }

    /// <summary>
    /// Animate the hero to spin. 
    /// </summary>
    private void Spin()
    {
        // The callback is registered before the animation starts, so the spin's completion reports
        // attackComplete.
        superSprite.SetAnimCompleteDelegate(new SuperSprite.AnimCompleteDelegate(AttackDone));
        superSprite.DoAnim("Spin");
    }

    private void AttackDone(SuperSprite sprite)
    {  
        // SendMessageUpwards delivers to this object and to every ancestor.
        SendMessageUpwards("attackComplete");
    }

    public void SetDefaultPos() {
        // Only x and y are restored; z keeps its current value.
        transform.localPosition = new Vector3(origPos.x, origPos.y, transform.localPosition.z);
    }

    /// <summary>
    /// An empty completion handler that BounceDone installs so the bounce callback does not fire
    /// again.
    /// </summary>
    private void noDelegate(SuperSprite sprite) {        
    }

    private void Roll(Direction rollDirection)
    {
        // Roll moves nothing and registers no completion callback; the animation comes from the
        // direction alone.
        switch (rollDirection)
        {
            case Direction.North:
                superSprite.DoAnim("RollUp");                
                break;
            case Direction.South:
                superSprite.DoAnim("RollDown");                 
                break;
            case Direction.West:
                superSprite.DoAnim("RollLeft");                
                break;
            case Direction.East:
                superSprite.DoAnim("RollRight");                
                break;
            case Direction.NE:
                superSprite.DoAnim("RollUpRight");                
                break;
            case Direction.NW:
                superSprite.DoAnim("RollUpLeft");                
                break;
            case Direction.SE:
                superSprite.DoAnim("RollDownRight");                
                break;
            case Direction.SW:
                superSprite.DoAnim("RollDownLeft");                
                break;
        } 
    }

    /// <summary>
    /// Animate the Hero sprite to be idle
    /// </summary>
    /// <param name="idleDirection"></param>    
	/// <param name="item"></param>
    void Idle(Direction idleDirection, Item item)
    {
        SetDefaultPos();
        // StopMoving is broadcast on every frame while idle, the counterpart of Walk's
        // StartMoving.
        Hero.BroadcastMessage("StopMoving");
		// Uses the same item families as Walk; an item outside the three, or direction NONE,
		// starts nothing.
		if (item == Item.Sword) {
			switch (idleDirection)
	        {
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
		} else if (item == Item.Hurley) {
			switch (idleDirection)
	        {
	            case Direction.North:
	                superSprite.DoAnim("RangedIdleUp");                
	                break;
	            case Direction.South:
	                superSprite.DoAnim("RangedIdleDown");                 
	                break;
	            case Direction.West:
	                superSprite.DoAnim("RangedIdleLeft");                
	                break;
	            case Direction.East:
	                superSprite.DoAnim("RangedIdleRight");                
	                break;
	            case Direction.NE:
	                superSprite.DoAnim("RangedIdleUpRight");                
	                break;
	            case Direction.NW:
	                superSprite.DoAnim("RangedIdleUpLeft");                
	                break;
	            case Direction.SE:
	                superSprite.DoAnim("RangedIdleDownRight");                
	                break;
	            case Direction.SW:
	                superSprite.DoAnim("RangedIdleDownLeft");               
	                break;
	        }
		} else if (item == Item.none) {
			switch (idleDirection)
	        {
	            case Direction.North:
	                superSprite.DoAnim("IdleUpNoItem");                
	                break;
	            case Direction.South:
	                superSprite.DoAnim("IdleDownNoItem");                 
	                break;
	            case Direction.West:
	                superSprite.DoAnim("IdleLeftNoItem");                
	                break;
	            case Direction.East:
	                superSprite.DoAnim("IdleRightNoItem");                
	                break;
	            case Direction.NE:
	                superSprite.DoAnim("IdleUpRightNoItem");                
	                break;
	            case Direction.NW:
	                superSprite.DoAnim("IdleUpLeftNoItem");                
	                break;
	            case Direction.SE:
	                superSprite.DoAnim("IdleDownRightNoItem");                
	                break;
	            case Direction.SW:
	                superSprite.DoAnim("IdleDownLeftNoItem");                
	                break;
	        }
		}
    }	 
	
	/// <summary>
	/// The parameter hides the superSprite field and refers to the sprite that raised the callback.
	/// Swapping in noDelegate, then sending BounceComplete upward, then clearing doingSomething
	/// lets Update resume with whatever state SetState has stored in the meantime.
	/// </summary>
	void BounceDone(SuperSprite superSprite) {
		superSprite.SetAnimCompleteDelegate(new SuperSprite.AnimCompleteDelegate(noDelegate));
		SendMessageUpwards("BounceComplete");
		doingSomething = false;
	}
	
	void BounceBack(Direction bounceDirection) {
        if (!doingSomething) {
            // The flag is set before the animation starts so Update stops re-issuing it.
            // BounceDone is registered before DoAnim so that the end of the bounce releases the
            // flag.
            doingSomething = true;
			superSprite.SetAnimCompleteDelegate(new SuperSprite.AnimCompleteDelegate(BounceDone));
			switch (bounceDirection)
			{
				case Direction.North:
					superSprite.DoAnim("BounceUp");                
                	break;
				case Direction.South:
					superSprite.DoAnim("BounceDown");                 
                	break;
				case Direction.West:
					superSprite.DoAnim("BounceLeft");                
                	break;
				case Direction.East:
					superSprite.DoAnim("BounceRight");                
                	break;
				case Direction.NE:
					superSprite.DoAnim("BounceUpRight");                
                	break;
				case Direction.NW:
					superSprite.DoAnim("BounceUpLeft");                
                	break;
				case Direction.SE:
					superSprite.DoAnim("BounceDownRight");                
                	break;
				case Direction.SW:
					superSprite.DoAnim("BounceDownLeft");                
                	break;
			}
		}
	}
	
    public void Die()
    {
        // alive latches, so repeated Die calls do nothing. Disabling the component stops Unity
        // from calling Update, so no later state can replace the death animation.
        if (alive)
        {
            superSprite.PlayAnim("death");
            alive = false;
            enabled = false;
        }
    }
}
