/*
 * Runs a boss's attacks: a twin-beam laser, a delayed area blast and a crow swarm, plus shuffled
 * voice lines. Another component is expected to call Laser, Blast or Crow every frame, and each
 * one counts its own timer down with Time.deltaTime. Laser and Blast steer a separate aim marker
 * through its MorriganTarget currentPhase field and PlayAnimation. The laser's raycast either
 * opens a crystal cover and moves the Morrigan component to a later phase, or hurts the hero.
 * Blast chains FireBlast, CheckBlast and StopRenderTarget to charge, hit and hide the marker.
 * Start must run first, because it caches the marker script and both line renderers.
 */
using System.Collections;
using UnityEngine;

public class MorriganAttack : MonoBehaviour
{
	
	
	/// <summary>
	/// Aim marker whose MorriganTarget script and position every attack uses; if it is unset, Start
	/// only logs a message.
	/// </summary>
	public GameObject myTarget;
	public GameObject theHero;
	private MorriganTarget targetScript;
	public float LaserCooldown = 1.0f; 	//Set these in inspector
	/// <summary>
	/// Counts how long the current beam has been on; it is reloaded from LaserDuration whenever a
	/// burst ends.
	/// </summary>
	private float LaserFireTimer = 1.0f;
	public float LaserDuration = 1.0f;		//How long does the laser stay on for
	public int LaserDamage = 1;
	/// <summary>
	/// Cooldown countdown, and zero means the beam is firing; unless set in the inspector it starts
	/// at zero, so the first Laser call fires at once.
	/// </summary>
	public float LaserTimer;
	public AudioClip laserSound;
	
	public GameObject laserEnd;
	
	private LineRenderer lr;
	private LineRenderer lr2;
	public ParticleSystem laserP;

	
	/// <summary>
	/// The first blast lands after four seconds of Blast calls, and later ones every BlastCooldown
	/// seconds.
	/// </summary>
	public float BlastTimer = 4.0f;
	public float BlastCooldown = 3.0f;
	public float BlastDelay = 1.0f;
	public float BlastRadius = 3.0f;
	public int BlastDamage = 2;
	
	public GameObject Shield;
	public Collider MyCollider;
	
	public AudioClip blastCharge;
	public AudioClip blastHit;
	
	
	/// <summary>
	/// The first crow release comes after three seconds of Crow calls, and later ones every
	/// CrowCoolDown seconds.
	/// </summary>
	private float CrowTimer = 3.0f;
	public float CrowCoolDown = 5.0f;
	
	public GameObject Crows;
	
	public AudioClip crowSection;
	
	public AudioClip[] curses;
	private int[] curseOrder;
	/// <summary>
	/// Next position in curseOrder to play.
	/// </summary>
	private int arrayCounter;
	
	private Transform myTransform;
		
	private Vector3 laser1StartPos;
	private Vector3 laser2StartPos;
	
	public KnockBack knockback;
	
	/// <summary>
	/// Counts the crystal covers the laser has opened: the first sends the boss to Blast3, and any
	/// later one to Blast4.
	/// </summary>
	private int first3rdBlast;
	
	// Use this for initialization
	void Start ()
	{
			first3rdBlast = 0;
		myTransform = transform;
		laser1StartPos = new Vector3( -5.09f, 9.09f, -32.0f );
		laser2StartPos = new Vector3( -4.70f, 9.09f, -32.0f );
		
		theHero = GameObject.FindGameObjectWithTag("Hero");
		
		// curseOrder holds indices into curses so the clips play in shuffled order without repeating
		// until every one has played.
		curseOrder = new int[curses.Length];
		
		if( myTarget == null )
		{
			Debug.Log( "myTarget Must be set in the editor" );
		}
		else
		{
			targetScript = myTarget.GetComponent<MorriganTarget>();
		}
		
		lr = transform.GetComponent<LineRenderer>();
		// The second beam lives on the first child, so Start needs a child with a LineRenderer.
		lr2 = transform.GetChild(0).gameObject.GetComponent<LineRenderer>();
		

		// Zero vertices hide both beams until FireLaser draws them.
		lr.SetVertexCount(0);
		lr2.SetVertexCount(0);

		for(int i=0; i<curses.Length; i++)
		{
			curseOrder[i] = i;
		}

		RandFuncs.Shuffle(curseOrder);
		
		
		
	}
	
	/// <summary>
	/// Example with LaserCooldown 1 and LaserDuration 1: about one second of calls counts
	/// LaserTimer to zero, then the beam redraws every call for up to one second before StopLaser
	/// reloads both timers.
	/// </summary>
	public void Laser()
	{
		if ( LaserTimer > 0 )
		{
			LaserTimer -= Time.deltaTime;
		}
		
		// Clamping to zero makes the equality checks reachable, because deltaTime steps almost
		// never land exactly on zero.
		if ( LaserTimer < 0 )
		{
			LaserTimer = 0;
		}
		
		if ( LaserTimer == 0 )
		{
			// Runs every frame while firing, so the beams follow the marker and the raycast is
			// repeated each time.
			FireLaser();
			
			//Fire Laser Timer
			//How long the Laser is going to fire
			if ( LaserFireTimer > 0 )
			{
				LaserFireTimer -= Time.deltaTime;
			}
			
			if ( LaserFireTimer < 0 )
			{
				LaserFireTimer = 0;
			}
			
			if( LaserFireTimer == 0 )
			{
				LaserTimer = LaserCooldown;	//The gun cooldown timer
				LaserFireTimer = LaserDuration;	//Sets the Laser Gun Timer For Firing
				StopLaser();
			}
		}
	}
	
	private void FireLaser()
	{
		laserEnd.GetComponent<MeshRenderer>().enabled =  true;
		laserP.GetComponent<ParticleSystem>().enableEmission = true;
		// The Laser phase makes the marker's Update chase the hero.
		targetScript.currentPhase = MorriganTarget.Phase.Laser;
		
		
		lr.SetVertexCount(2);
		lr.SetPosition(0, laser1StartPos);
		
		lr.SetPosition(1, myTarget.transform.position );
		
		lr2.SetVertexCount(2);
		lr2.SetPosition(0, laser2StartPos);
		lr2.SetPosition(1, myTarget.transform.position );
		
		RaycastHit hit;
		// The ray goes from this object toward the marker, no farther than the marker, and hits
		// only colliders on layer 8 (mask 1 << 8); the first hit decides the outcome.
		if ( Physics.Raycast(myTransform.position, myTarget.transform.position - myTransform.position, out hit, Vector3.Distance(myTransform.position, myTarget.transform.position), 1 << 8) )
		{
			// The cover gets Open and loses its collider so later rays pass through, and the burst
			// ends at once.
			if ( hit.collider.tag == "CrystalCover" )
			{
				hit.collider.BroadcastMessage("Open");
				laserP.GetComponent<ParticleSystem>().enableEmission = false;
				hit.collider.enabled = false;
				StopLaser();
				
				if(first3rdBlast==0)
				{
					gameObject.GetComponent<Morrigan>().currentPhase = Morrigan.Phase.Blast3;
					first3rdBlast ++;
				}
				else
				{
				gameObject.GetComponent<Morrigan>().currentPhase = Morrigan.Phase.Blast4;
				}
				
			}
			else if ( hit.collider.tag == "Hero" )
			{
				// A hero hit deals LaserDamage once and ends the burst, so the next hit has to
				// wait a full LaserCooldown.
				hit.collider.BroadcastMessage("TakeDamage", LaserDamage);
				laserP.GetComponent<ParticleSystem>().enableEmission = false;
				StopLaser();
			}
			else
			{
				Debug.Log(hit.transform.gameObject.name);
			}
		}
	}
	
	/// <summary>
	/// Also called at the end of every blast. ResetLaser sends the marker back to its parent, and
	/// both laser timers are reloaded.
	/// </summary>
	public void StopLaser()
	{
		targetScript.currentPhase = MorriganTarget.Phase.ResetLaser;
		
		lr.SetVertexCount(0);
		lr2.SetVertexCount(0);
		
		LaserTimer = LaserCooldown;	//The gun cooldown timer
		LaserFireTimer = LaserDuration;	//Sets the Laser Gun Timer For Firing
		
		laserEnd.GetComponent<MeshRenderer>().enabled =  false;
	}
	
	public void StopBlast()
	{
	}
	
	/// <summary>
	/// With the defaults, the marker snaps onto the hero, FireBlast waits 1 s and CheckBlast waits
	/// BlastDelay 1 s, so the hero has about 2 s to leave BlastRadius before damage is checked.
	/// </summary>
	public void Blast()
	{
		if ( !IsPaused.isPaused )
		{
		if ( targetScript.currentPhase != MorriganTarget.Phase.Blast )
			targetScript.currentPhase = MorriganTarget.Phase.Blast;

		if (BlastTimer > 0)
		{
			BlastTimer -= Time.deltaTime;
		}
		
		if (BlastTimer < 0)
		{
			BlastTimer = 0;
		}
		
		if (BlastTimer == 0)
		{
			myTarget.GetComponent<MeshRenderer>().enabled = true;
			
			targetScript.PlayAnimation("On");
			
			StartCoroutine("FireBlast");
			
			BlastTimer = BlastCooldown;
			
			// The Blast phase's Update does not move the marker, so it stays where the hero stood.
			targetScript.SnapToHero();
		}
		
		}
	}
	
	private IEnumerator FireBlast()
	{
			yield return new WaitForSeconds(1);
			
			// Clearing the clip means the next Crow call sees a different clip and restarts its
			// own sound.
			audio.clip = null;
			audio.PlayOneShot( blastCharge );
			
			targetScript.PlayAnimation("charge");
			
			StartCoroutine( CheckBlast() );
	}
	
	private IEnumerator CheckBlast()
	{
		yield return new WaitForSeconds( BlastDelay );
		audio.PlayOneShot(blastHit);
		
		targetScript.PlayAnimation("blast");
		
		StartCoroutine( "StopRenderTarget" );
		
		// Measured from the marker's frozen spot. Example: with kuHealth 6 the hero takes 3, and
		// with kuHealth 1 or less it takes 1.
		if ( Vector3.Distance(theHero.transform.position, myTarget.transform.position) < BlastRadius )
		{
			if (HealthLevel.kuHealth > 1) 
			{
				theHero.BroadcastMessage("TakeDamage", (HealthLevel.kuHealth/2));
			}else 
			{
				theHero.BroadcastMessage("TakeDamage", 1);	
			}
		}
		
		
		StopLaser();
		// Notifies components on this object and its children that the blast has finished.
		BroadcastMessage("BlastDone");
	}
	
	IEnumerator StopRenderTarget()
	{
		// Hides the marker 0.7 s after the blast animation starts.
		yield return new WaitForSeconds(0.7f);
		myTarget.GetComponent<MeshRenderer>().enabled = false;
	}
	
	/// <summary>
	/// Each Enable broadcast reaches the Crows object and its children; MorriganCrow starts falling
	/// when it gets one.
	/// </summary>
	public void Crow()
	{
		// Starts the clip only when it is not already playing, so calling this every frame lets
		// the sound play through.
		if (audio.clip != crowSection || !audio.isPlaying)
		{
			audio.clip = crowSection;
			audio.Play();
		}
		
		
		if (CrowTimer > 0)
		{
			CrowTimer -= Time.deltaTime;
		}
		
		if (CrowTimer < 0)
		{
			CrowTimer = 0;
		}
		
		// CrowTimer is rearmed here, so Enable is sent once every CrowCoolDown seconds.
		if (CrowTimer == 0)
		{
			Crows.BroadcastMessage("Enable");
			CrowTimer = CrowCoolDown;
		}
	}
	
	
	
	/// <summary>
	/// Plays one curse after the given delay. When all have played, the counter wraps and the order
	/// is shuffled again, so curses must not be empty.
	/// </summary>
	public IEnumerator Curses(float seconds)
	{
		yield return new WaitForSeconds( seconds );
		
		audio.PlayOneShot( curses[curseOrder[arrayCounter]] );
		
		arrayCounter ++;
		
		if (arrayCounter >= curseOrder.Length)
		{
			arrayCounter = 0;	
			RandFuncs.Shuffle(curseOrder);
		}
		
	}

	/// <summary>
	/// Also cancels a pending FireBlast or CheckBlast, so a blast that is charging deals no damage.
	/// </summary>
	public void StopDoingThings()
		{
		StopAllCoroutines();
	}
}
