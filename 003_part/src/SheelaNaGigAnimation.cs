/*
 * Turns animation messages from the boss into SuperSprite clips and reports clip ends back up.
 * Each Animate method starts a clip and sets a completion delegate. That delegate sends the
 * matching Done message up the hierarchy with SendMessageUpwards, then swaps in the empty noDel so
 * each clip end is reported once. SetDirectionOfSprite mirrors the sprite left or right from the
 * boss's facing.
 */
using UnityEngine;

public class SheelaNaGigAnimation : MonoBehaviour {
    
    private SuperSprite superSprite;
    
    private enum Direction {West=1, NW=2, North=3, NE=4, East=5, SE=6, South=7, SW=8, NONE=9}
    private Direction currentDirection;
    /// <summary>
    /// left is the identity rotation; right has only its y component nonzero, a half turn about the
    /// y axis that mirrors the sprite.
    /// </summary>
    private Quaternion left = new Quaternion(0f, 0f, 0f, 1f);
    private Quaternion right = new Quaternion(0f, 180f, 0f, 0f);
    // Use this for initialization
    void Awake()
    {        
        superSprite = GetComponent<SuperSprite>();       
    }

    void StopAnimation()
    {
        superSprite.StopAnim();
    }

    void AnimateWalk() {
        superSprite.DoAnim("Walk");
    }
    
    void AnimateDigUp() {
        superSprite.DoAnim("DigUp");
        superSprite.SetAnimCompleteDelegate(DigUpDone);
    }
    void DigUpDone(SuperSprite sprite) {        
        // Swapping in noDel after sending stops a later clip from reporting DoneDiggingUp a second
        // time.
        SendMessageUpwards("DoneDiggingUp");    
        superSprite.SetAnimCompleteDelegate(noDel);
    }

    void AnimateDigDown() {
        superSprite.DoAnim("DigDown");
        superSprite.SetAnimCompleteDelegate(DigDownDone);
    }
    void DigDownDone(SuperSprite sprite) {
        SendMessageUpwards("DoneDiggingDown");
        superSprite.SetAnimCompleteDelegate(noDel);
    }

    void AnimateAttack() {
        superSprite.DoAnim("Attack");
        superSprite.SetAnimCompleteDelegate(AttackDone);
    }
    void AttackDone(SuperSprite sprite) {
        SendMessageUpwards("DoneAttacking");
        superSprite.SetAnimCompleteDelegate(noDel);
    }
    void AnimateDefend() {
        superSprite.DoAnim("Defence");
        superSprite.SetAnimCompleteDelegate(DefendDone);
    }
    void DefendDone(SuperSprite sprite) {
        SendMessageUpwards("DoneDefending");
        superSprite.SetAnimCompleteDelegate(noDel);
    }
    void AnimateDefendReverse() {
        superSprite.DoAnim("Defence");
        superSprite.SetAnimCompleteDelegate(DefendDone);
    }
    void DefendReverseDone(SuperSprite sprite) {
        SendMessageUpwards("DoneDefending");
        superSprite.SetAnimCompleteDelegate(noDel);
    }

    void AnimateIdle() {
    }

    void AnimateDeafened()
    {
        superSprite.DoAnim("Deafened");
        superSprite.SetAnimCompleteDelegate(DeafenedDone);
    }
    void DeafenedDone(SuperSprite sprite)
    {
        SendMessageUpwards("DoneDeafened");
        superSprite.SetAnimCompleteDelegate(noDel);
    }

    /// <summary>
    /// Empty delegate used to clear the completion callback.
    /// </summary>
    void noDel(SuperSprite sprite){}

    /// <summary>
    /// theDirection is cast straight to Direction. The value 4 becomes NE and faces right, while 9
    /// (NONE) or any value outside 1 to 8 leaves the rotation unchanged.
    /// </summary>
    public void SetDirectionOfSprite(int theDirection)
    {
        currentDirection = (Direction)theDirection;
        
        // North and the eastern directions face right; South and the western directions face left.
        switch (currentDirection)
        {
            case Direction.North:
                superSprite.transform.rotation = right;
                break;
            case Direction.South:
                superSprite.transform.rotation = left;
                break;
            case Direction.West:
                superSprite.transform.rotation = left;
                break;
            case Direction.East:
                superSprite.transform.rotation = right;
                break;
            case Direction.NE:
                superSprite.transform.rotation = right;
                break;
            case Direction.NW:
                superSprite.transform.rotation = left;
                break;
            case Direction.SE:
                superSprite.transform.rotation = right;
                break;
            case Direction.SW:
                superSprite.transform.rotation = left;
                break;
        }
    }
}
