/*
 * Drives a PackedSprite's animations and its parent's audio in answer to messages: Die, Stunned
 * and ChargeUp each start an animation, and a stun swaps the parent's AudioSource from the fly
 * loop to stunSound and back once the Stun animation completes.
 */
using UnityEngine;

public class AnimationInterface_Hellikin : MonoBehaviour 
{
    private PackedSprite packedSprite;
    public GameObject parent;
    
    //particles saved for death animation
    public GameObject particleSys;
    public GameObject dustParticle;
    public GameObject projectile1;
    public GameObject projectile2;
    
    public AudioClip stunSound;
    public AudioClip flyLoop;
    
    
	void Awake ()
     {
		 packedSprite = GetComponent<PackedSprite>();
	 }
     
     void Die()
     {
         packedSprite.PlayAnim("Death");
         // Having particleSys set is what triggers removal of all four objects.
         if(particleSys!= null)
         {
             Destroy(particleSys.gameObject);
             Destroy(projectile1.gameObject);
             Destroy(projectile2.gameObject);
             Destroy(dustParticle.gameObject);
         }

     }
     void Stunned()
     {
        packedSprite.PlayAnim("Stun");
        packedSprite.SetAnimCompleteDelegate(StunnedDone);
        parent.audio.Stop();
        parent.audio.clip = stunSound;
        parent.audio.Play();
     }
    void StunnedDone(SpriteBase sprite)
    {
        parent.audio.Stop();
        parent.audio.clip = flyLoop;
        parent.audio.Play();
        SendMessageUpwards("StunDone");
		// Setting an empty handler keeps StunnedDone from firing again when later animations
		// finish.
		packedSprite.SetAnimCompleteDelegate(noDelegate);
    }  
    void ChargeUp()
    {
        packedSprite.DoAnim("Attack");
    }
    void noDelegate(SpriteBase sprite)
    {
        
    }
}
