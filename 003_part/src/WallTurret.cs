/*
 * A wall turret that, after Activate, opens, retags itself as "Enemy" and then keeps firing a
 * laser at a MorriganTarget object, drawn with a LineRenderer. Laser runs on every active frame.
 * It counts LaserTimer down to zero and fires on each frame while LaserFireTimer counts down, and
 * then StopLaser draws new random timers for the next cycle. A raycast on layer 8 that reaches the
 * Hero deals LaserDamage and ends that shot. Die stops the laser, disables the collider and closes
 * the sprite.
 */
using UnityEngine;
using System.Collections;

public class WallTurret : MonoBehaviour {
	public Transform heroPosition;
	private Transform myTransform;
	public float ShootCoolDown;

	private PackedSprite packedSprite;
	private bool activated;
	public float recharge = 1f;
	public float feildOfView = 1.5f;
	public ParticleSystem laserPartile;

	public GameObject laserStart;
	public GameObject myTarget;

	public GameObject theHero;
	private MorriganTarget targetScript;

	public float delay;

	public float LaserTimer;
	public float LaserCooldown = 1f;
	public float LaserFireTimer = 1f;
	public float LaserDuration = 1f;
	public int LaserDamage = 1;

	public AudioClip activate;
	private bool hasActivated;

	private LineRenderer lr;
	public Collider MyCollider;
	private Vector3 laser1StartPos;

	public KnockBack knockback;

	void Start () {
		if(heroPosition == null)
		{
			heroPosition = GameObject.FindWithTag("Hero").transform;
		}
		myTransform = transform;
		this.packedSprite = this.myTransform.GetComponentInChildren<PackedSprite>();
		
		myTransform = transform;
		
		// The beam's start point is fixed here from the turret's Start position, with z set to
		// -32.
		laser1StartPos = new Vector3 (transform.position.x, transform.position.y, -32);

		theHero = GameObject.FindGameObjectWithTag("Hero");
		
		if (myTarget == null) {
			print("myTarget Must be set in the editor");
		} else {
			targetScript = myTarget.GetComponent<MorriganTarget> ();
		}
		
		lr = GetComponent<LineRenderer>();
		lr.SetVertexCount(0);
		
		LaserTimer = Random.Range(1f, 2f);
		// The first shot lasts between LaserDuration - 0.5 and LaserDuration seconds, e.g. 0.5 to
		// 1 with the default of 1.
		LaserFireTimer = Random.Range(LaserDuration - 0.5f, LaserDuration);
	}

	void Awake () {

	}
	
	void Update () {
		if(activated) {
			// hasActivated makes the activation clip play only once, and the looping idle sound
			// starts after that clip's length.
			if(!hasActivated) {
				audio.PlayOneShot(activate);
				StartCoroutine("StartIdleLoop", activate.length);
				hasActivated = true;
			}
			Laser();
		}
	}

	IEnumerator StartIdleLoop(float seconds) {
		yield return new WaitForSeconds(seconds);
		audio.Play ();
	}

	public void Activate() {
		StartCoroutine(DelayActivate());
	}
	
	IEnumerator DelayActivate() {
		yield return new WaitForSeconds(delay);
		packedSprite.PlayAnim("Open");
		tag = "Enemy";
		yield return new WaitForSeconds(4);
		// Activation is cancelled if EnemyDamage reports death during the four-second opening.
		if(!this.GetComponent<EnemyDamage>().isDead) {
			activated = true;
		}
	}
	
	public void Die() {
		packedSprite.PlayAnim("Dead");
		stopDoingStuff();
		StartCoroutine("DelayCloseAnim");
		audio.Stop();
		if (Application.loadedLevelName == "dungeon_entrance_Beta") {
			SendMessageUpwards("TurretDead");
		}
	}
	
	public void stopDoingStuff() {
		StopLaser();
		activated = false;
		collider.enabled = false;
	}
	
	public void DropItem() {
		
	}
	
	public void Laser(){
		if(LaserTimer > 0) {
			LaserTimer -= Time.deltaTime;
		} 
		// Clamping to exactly 0 lets the == 0 test below serve as the firing state.
		if(LaserTimer < 0) {
			LaserTimer = 0;
		}

		// During the last half second before firing, the laserStart renderer turns on as a
		// warning.
		if (LaserTimer < 0.5f) {
			laserStart.renderer.enabled = true;
		}

		if(LaserTimer == 0) {
			targetScript.ActivateParticles();
			FireLaser();
			if(LaserFireTimer > 0) {
				LaserFireTimer -= Time.deltaTime;
			} 
			if(LaserFireTimer < 0) {
				LaserFireTimer = 0;
			}
			if(LaserFireTimer == 0) {
				// With the default LaserCooldown of 1 this range is -1 to 1. Any value at or below
				// 0 is clamped to 0 on the next Laser call, so the next shot fires at once.
				LaserTimer = Random.Range(LaserCooldown - 2, LaserCooldown);
				LaserFireTimer = Random.Range(LaserDuration - 0.5f, LaserDuration);
				StopLaser();
			}
		}
	}
	
	private void FireLaser() {
		targetScript.currentPhase = MorriganTarget.Phase.Laser;
		
		lr.SetVertexCount(2);
		lr.SetPosition(0, laser1StartPos);
		lr.SetPosition(1, myTarget.transform.position);

		laserStart.GetComponent<MeshRenderer>().enabled = true;
		int layerMask = 1 << 8;
		
		RaycastHit hit;
		// The ray length is the distance to the target's position offset by its moveVector.
		if(Physics.Raycast(myTransform.position, myTarget.transform.position - myTransform.position, out hit, Vector3.Distance(myTransform.position, myTarget.transform.position + myTarget.GetComponent<MorriganTarget>().moveVector), layerMask)) {
			if (hit.collider.tag == "Hero") {
				hit.collider.BroadcastMessage("TakeDamage", LaserDamage);
				// Stopping here ends the shot and draws a new cooldown, instead of dealing damage
				// on every frame of the firing window.
				StopLaser();
				return;
			}
		}
	}
	
	/// <summary>
	/// Hides the particles and the warning mesh, clears the beam, puts the target into ResetLaser
	/// and draws new timers. Die also reaches it through stopDoingStuff.
	/// </summary>
	public void StopLaser(){
		((ParticleSystem)laserPartile.GetComponent(typeof(ParticleSystem))).renderer.enabled = false;
		((ParticleSystem)laserPartile.GetComponent(typeof(ParticleSystem))).enableEmission = false;

		laserStart.GetComponent<MeshRenderer>().enabled = false;

		targetScript.currentPhase = MorriganTarget.Phase.ResetLaser;
		
		lr.SetVertexCount(0);
		
		LaserTimer = Random.Range(LaserCooldown - 2, LaserCooldown);
		LaserFireTimer = Random.Range(LaserDuration - 0.5f, LaserDuration);
	}
	
	IEnumerator DelayCloseAnim() {
		yield return new WaitForSeconds(1);
		packedSprite.PlayAnimInReverse("Open");
	}
	
	IEnumerator DelayParticles() {
		yield return new WaitForSeconds(0.3f);
		((ParticleSystem)laserPartile.GetComponent(typeof(ParticleSystem))).renderer.enabled = true;
		((ParticleSystem)laserPartile.GetComponent(typeof(ParticleSystem))).enableEmission = true;
	}
}
