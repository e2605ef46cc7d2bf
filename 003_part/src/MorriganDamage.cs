/*
 * Enemy health that answers TakeDamage messages. Each hit sends Hurt, subtracts the damage and
 * checks for death once, and while health stays above zero it plays a random hurt sound. Death can
 * turn the collider off, broadcasts Die and stopDoingStuff, and swaps any playing audio for
 * dieSound. OnGUI draws a bar sized by health while ShowHealth is set.
 */
using UnityEngine;

public class MorriganDamage : MonoBehaviour 
{
	public int Health = 10;
	private int MaxHealth;
	public AudioClip[] damageSounds;
	public AudioClip dieSound;
	private bool isDead;
	public bool destroyColider = true;
	public bool ShowHealth;
	
	void Start ()
	{
		// The starting Health from the inspector becomes the maximum.
		MaxHealth = Health;
	}
	
	public void TakeDamage( int Damage )
	{
		Debug.Log("Taking damage");
		BroadcastMessage("Hurt", SendMessageOptions.DontRequireReceiver);
		Health -= Damage;
		
		CheckIfDead();
		
		// damageSounds must not be empty; the int Random.Range excludes its upper bound, so every
		// index stays valid.
		if (Health > 0)
		audio.PlayOneShot( damageSounds[Random.Range( 0, damageSounds.Length)] );
	}	
	
	void CheckIfDead()
	{
		// The isDead guard keeps hits taken after death from repeating the death broadcasts and
		// sound.
		if ( Health <= 0 && !isDead )
		{
			isDead = true;
			ShowHealth = false;
			
			if (destroyColider)
			{
			gameObject.collider.enabled = false;
			}
			BroadcastMessage("Die");
			BroadcastMessage("stopDoingStuff");
			//Stop any playnig sound
			audio.Stop();
			
			audio.PlayOneShot( dieSound );
		}	
		
	}
	void OnGUI()
	{
		if (ShowHealth)
		{
			// The expression reduces to Health * 50: for example, 4 health gives a 200 px box,
			// centred horizontally, 40 px above the bottom.
			float width = (MaxHealth - ( MaxHealth - Health )) * 50;
		
			float x = Screen.width/2 - width/2;
			GUI.Box( new Rect(x,Screen.height-40, width,20), "Enemy Health" );
		}
		
	}
}
