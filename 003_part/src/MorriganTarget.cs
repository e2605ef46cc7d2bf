/*
 * Aim marker for the boss attacks, steered by the currentPhase that MorriganAttack writes. In the
 * Laser phase Update chases the hero with a looping laser sound. ResetLaser snaps it back to its
 * parent, hides it, stops audio and falls to none within the same frame. Any other phase just
 * clears the audio clip. Blasts place it with SnapToHero and animate it with PlayAnimation. It
 * needs a parent, an AudioSource and a child MeshRenderer.
 */
using UnityEngine;

public class MorriganTarget : MonoBehaviour
{
	public GameObject theHero;
	public bool Active;
	public float Speed = 5.0f;
	public Vector3 moveVector;
	public AudioClip laserSound;
	private PackedSprite ps;
	
	public Phase currentPhase = Phase.none;
	
	public enum Phase
	{
		Laser,
		ResetLaser,
		Blast,
		Crows,
		none,
	}
	
	void Start()
	{
		if (theHero == null)
		{
			theHero = GameObject.FindGameObjectWithTag("Hero");
		}
		// ps stays null without a PackedSprite, and PlayAnimation needs it.
		if (GetComponent<PackedSprite>() != null)
		{
			ps = GetComponent<PackedSprite>();
			ps.Hide(true);
		}
		GetComponentInChildren<MeshRenderer>().enabled = false;
	}
	
	// Update is called once per frame
	void Update () 
	{
		switch (currentPhase)
		{
		case Phase.Laser: //Follow Player
			TargetHero();
			break;
		case Phase.ResetLaser: //Return To Center
			transform.position = transform.parent.position;
			currentPhase = Phase.none;
			
			GetComponentInChildren<MeshRenderer>().enabled = false;
			
			audio.Stop();
			
			// Only markers whose parent is not named "Morrigan" turn their particles off;
			// ActivateParticles turns them back on.
			if (transform.parent.name != "Morrigan")
			{
				GetComponentInChildren<ParticleSystem>().enableEmission = false;
				GetComponentInChildren<ParticleSystem>().renderer.enabled = false;
			}
			break;
		default:
			audio.clip = null;
				break;
		}
	}
	
	void TargetHero()
	{
		
		if (transform.parent.name != "Morrigan")
		{
			GetComponentInChildren<MeshRenderer>().enabled = true;
		}
		
		// Unit direction scaled to Speed per second: at 5 units/s and 60 fps it moves about 0.083
		// units per frame; a zero offset normalizes to zero, so the marker stays put.
		moveVector = (theHero.transform.position - transform.position).normalized;
		moveVector *= Speed * Time.deltaTime;
		
		audio.clip = laserSound;
		audio.loop = true;
		// Runs every frame while lasering, so the looping clip is started only when it is not
		// already playing.
		if (!audio.isPlaying)
			audio.Play();
		
		
		transform.position += moveVector;
	}
	
	public void SnapToHero()
	{
		transform.position = theHero.transform.position;
	}
	
	public void PlayAnimation( string AnimationName )
	{
		ps.Hide(false);
		ps.DoAnim(AnimationName);
	}
	
	public void ActivateParticles()
	{
		GetComponentInChildren<ParticleSystem>().enableEmission = true;
		GetComponentInChildren<ParticleSystem>().renderer.enabled = true;
	}
}
