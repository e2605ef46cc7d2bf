/*
 * Drives a boss that rises from below the screen, trails the main camera sideways and slams its
 * two fists in turn, as a per-frame state machine over Behaviours run from Update. Outside callers
 * change state through TriggerUp, TriggerDown, Attack, TriggerDeath, CrackSmasher and SetEnd. Each
 * state method steps movement a little every frame and advances currentBehaviour when its helper
 * returns true. The body moves by exponential Lerp on y and snaps once within a tolerance, while
 * the fists move wrist and fist transforms in local y between up, down and rest heights. Flags
 * carry state between frames, and coroutines run timed effects such as rock and dust emission and
 * re-arming the slam sound.
 */
using UnityEngine;
using System.Collections;

public class Firbolg : Entity
{
	private Transform myTransform;
	/// <summary>
	/// Read every frame by Update to pick the state method that runs; being public, it can also be
	/// set from outside this class.
	/// </summary>
	public Behaviours currentBehaviour;
	/// <summary>
	/// Set by Up when the body reaches its top height and cleared by Down; WakeUp keeps raising the
	/// body until this is true.
	/// </summary>
	private bool firbolgUp;
	/// <summary>
	/// Per-side pose flags: the slam helpers set Down, the ready helpers set Up and the reset
	/// helpers clear both; the Down flag decides whether a reset raises or lowers that side.
	/// </summary>
	private bool leftFistUp;
	private bool leftFistDown;
	private bool rightFistUp;
	private bool rightFistDown;
	/// <summary>
	/// Becomes true only on the second and later TriggerUp; until then ResetFists never reports
	/// done and sideways bobbing is not re-enabled.
	/// </summary>
	private bool allowBob;
	private bool firstPopUp = true;
	/// <summary>
	/// Set once the left fist is first raised in MultipleSmashes; nothing in this class clears it,
	/// so later rounds begin straight with slams.
	/// </summary>
	public bool multipleSmashStart;
	/// <summary>
	/// Only smash2 is initialised to true; smash1 starts false, so the first round begins with the
	/// left slam.
	/// </summary>
	public bool smash1,smash2=true;
	public bool ending;
	private Vector3 velocity = Vector3.zero;
	private GameObject wristL;
	private GameObject wristR;
	private GameObject fistL;
	private GameObject fistR;
	private GameObject particleJointL;
	private GameObject particleJointR;
	private GameObject fistLCollider;
	private GameObject fistRCollider;
	private GameObject theCamera;
	/// <summary>
	/// Seconds spent in Down before the body starts sinking; reset to 0 on arrival.
	/// </summary>
	private float delayDownTime;
	/// <summary>
	/// True while the fire loop is not playing: Up starts it once and Down stops it once.
	/// </summary>
	private bool firestarter = true;
	/// <summary>
	/// Per-side gates that let the slam sound play once per slam; each is cleared on the first slam
	/// frame and re-armed 1 s later by leftFistActive or rightFistActive.
	/// </summary>
	private bool leftSlam = true;
	private bool rightSlam =true;
	/// <summary>
	/// Lets Death play its sound and fade the music only on its first frame.
	/// </summary>
	private bool diesoundplay = true;
	public bool ready;
	public int smashesDone;
	public int slamTimes;
	public int doubleSlamTimes;
	public float upDownSpeed = 3;
	public float startingUpSpeed = 0.5f;
	public float fistReadySpeed = 1f;
	public float fistSlamSpeed = 10f;
	private float DownZPos = 80;
	private float UpZPos = 5;
	public Vector3 DownPos,UpPos;
	public float defaultFistY;
	public float defaultWristY;
	public float wristYUpPos = 0.4f;
	public float wristYDownPos = -0.6f;
	public float fistYUpPos = -2.2f;
	public float fistYDownPos = -5.75f;
	public ParticleSystem fistDust1, fistDust2;
	public float force;
	public int howManySmashes = 2;
	public ParticleSystem rock1;
	public ParticleSystem rock2;
	private bool attacking;
	public AudioClip[] Slams;
	public AudioClip[] CrackSlams;
	public GameObject fireAudio;
	public AudioClip dieSound;
	public GameObject MusicPlayer;
	public bool isCrackSmash;
	/// <summary>
	/// Counts normal slam sounds since CrackSmasher; when it equals crackPlay, the next slam plays
	/// a CrackSlams clip instead.
	/// </summary>
	private int crackcounter;
	private int crackPlay;

	public enum Behaviours
	{
		Wait = 0,
		WakeUp = 1,
		Down = 2,
		Up = 3,
		SlamFist = 4,
		ReadyFist = 5,
		ReadyToGoBackDown = 6,
		Reset = 7,
		Death = 8,


	}
	
	void Awake ()
	{
		ObjectiveReader.SetObjective (19);
	}

	// Use this for initialization
	void Start ()
	{
		GetComponent<BobLeftAndRight> ().force = 12.5f;
		speed = 0.5f;
		// Both poses share x; z is DownZPos (80) while sinking or rising and switches to UpZPos
		// (5) once the body is fully up.
		DownPos = new Vector3 (-115.8426f, -15.26f, DownZPos);
		UpPos = new Vector3 (-115.8426f, 3.25f, UpZPos);
		alive = true;
		myTransform = transform;
		theCamera = GameObject.FindGameObjectWithTag("MainCamera");
		currentBehaviour = Behaviours.Wait;
		wristL = GameObject.Find("WristL");
		wristR = GameObject.Find("WristR");
		fistL = GameObject.Find("FistL");
		fistR = GameObject.Find("FistR");
		fistLCollider = GameObject.Find("FistColliderL");
		fistRCollider = GameObject.Find("FistColliderR");
		// Rest heights come from the scene pose of the left wrist and fist; the reset helpers
		// return both sides to these values.
		defaultFistY = fistL.transform.localPosition.y;
		defaultWristY = wristL.transform.localPosition.y;
		base.Start ();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (alive && !IsPaused.isPaused) {
			// Camera tracking is skipped during wake-up and reset, so x stays where TriggerUp
			// snapped it.
			if ((currentBehaviour != Behaviours.WakeUp && currentBehaviour != Behaviours.Reset)) {
					
				FollowCamera ();
			}
			switch (currentBehaviour) {
				case Behaviours.WakeUp:
					WakeUp ();
					break;
				case Behaviours.SlamFist:
					SlamFist ();
					break;
				// The result of Down is ignored, so this state never moves on by itself and an
				// outside trigger must change it; meanwhile the fists return to rest.
				case Behaviours.Down:
					Down ();
					ResetFists ();
					break;
				case Behaviours.ReadyToGoBackDown:
					ReadyDown ();
					break;
				case Behaviours.Up:
					GoUp ();
					break;
				case Behaviours.Wait:
					Wait ();
					break;
				case Behaviours.ReadyFist:
					ReadyFists ();
					break;
				case Behaviours.Reset:
					Reset ();
					break;
				case Behaviours.Death:

					Death ();
					break;
			}
		}


		if (rightFistUp && leftFistUp) {
		}
	}
	
	
	/// <summary>
	/// Sets objective 20 on every frame spent here and leaves only when ready is true, which later
	/// TriggerUp calls set; Up clears ready on arrival, so coming back here from GoUp it stays put.
	/// </summary>
	void Wait ()
	{
		ObjectiveReader.SetObjective (20);
		if (ready) {
			currentBehaviour = Behaviours.Up; 
		}
	}
	
	/// <summary>
	/// Because ResetFists also needs allowBob and not ending, this state does not reach Wait after
	/// the first wake-up; the TriggerDown from DelayRockEmission moves on instead.
	/// </summary>
	void Reset ()
	{
		if (ResetFists ()) {
			currentBehaviour = Behaviours.Wait;
		}
	}
	
	/// <summary>
	/// The first call snaps x to the camera, runs the slow WakeUp sequence and starts
	/// DelayRockEmission, which calls TriggerDown about 14 s later (9+1+2+2). Later calls rise at
	/// speed 2 and allow bobbing.
	/// </summary>
	public void TriggerUp ()
	{	
		if (firstPopUp) {
			upDownSpeed = startingUpSpeed;
			myTransform.position = new Vector3 (theCamera.transform.position.x, myTransform.position.y, myTransform.position.z);
			currentBehaviour = Behaviours.WakeUp;
			fistReadySpeed = 1;
			firstPopUp = false;
			StartCoroutine ("DelayRockEmission");
			BroadcastMessage("StartList");
		} 
		else {
			upDownSpeed = 2;
			currentBehaviour = Behaviours.Up;
			ready = true;
			allowBob = true;			
		}
	}
	
	/// <summary>
	/// Stops sideways bobbing and fist collisions before the body sinks.
	/// </summary>
	public void TriggerDown ()
	{
		GetComponentInChildren<BobLeftAndRight>().enabled = false;
		currentBehaviour = Behaviours.Down;
		fistL.collider.enabled = false;
		fistR.collider.enabled = false;
	}
	
	/// <summary>
	/// Three is the limit used by MultipleSmashes, which gives four left-right rounds; attacking
	/// also freezes the FollowCamera offset at its current force.
	/// </summary>
	public void Attack ()
	{
		attacking = true;
		howManySmashes = 3; 
		currentBehaviour = Behaviours.SlamFist; 
		fistL.collider.enabled = true;
		fistR.collider.enabled = true;
		if (myTransform.position.z != UpZPos) {
			myTransform.position = new Vector3 (myTransform.position.x, myTransform.position.y, UpZPos);			
		}
	}
	
	/// <summary>
	/// Tilts the wrists and slows the drop; Death carries out the rest each frame.
	/// </summary>
	public void TriggerDeath ()
	{
		crackcounter = 3;
		GetComponentInChildren<BobUpAndDown>().enabled = false;
		currentBehaviour = Behaviours.Death;
		wristL.transform.localEulerAngles = new Vector3(wristL.transform.localEulerAngles.x, wristL.transform.localEulerAngles.y, 45);
		wristR.transform.localEulerAngles = new Vector3(wristR.transform.localEulerAngles.x, wristR.transform.localEulerAngles.y, 30);
		upDownSpeed = 0.75f;
	}

	/// <summary>
	/// Raises the left fist and resets the right every frame, and sinks the body once both report
	/// done.
	/// </summary>
	void Death()
	{
		bool left = ReadyLeftFist ();
		bool right = ResetRightFist ();
		crackcounter = 3;
		if(diesoundplay)
		{
			BroadcastMessage("StopList");
			MusicPlayer.BroadcastMessage("FadeOut");
			audio.PlayOneShot(dieSound);
			diesoundplay = false;
		}
		if(left && right)
		{
			Down();
		}
	}
	
	/// <summary>
	/// Rises first; once up, plays the smash sequence with howManySmashes as it stands (2 unless
	/// Attack ran), then moves to Reset with a slower fist speed.
	/// </summary>
	public void WakeUp ()
	{
		if (!firbolgUp) {
						Up ();
				} else if (MultipleSmashes ()) {
					currentBehaviour = Behaviours.Reset;
					fistReadySpeed = 0.75f;
				}
	}
	
	/// <summary>
	/// Takes one step per call and returns true only once smashesDone exceeds howManySmashes, then
	/// resets the counter. With 2, rounds end at smashesDone 1, 2 and 3, so three rounds play. A
	/// round is a left slam with the right fist rising, then a right slam with the left rising;
	/// finishing the first half clears smash2, so the second half starts in the same frame.
	/// </summary>
	bool MultipleSmashes ()
	{
		if (smashesDone <= howManySmashes) {
			if (!multipleSmashStart) {
				multipleSmashStart = ReadyLeftFist ();
				// Marks the right side as down, so a later ResetRightFist raises it rather than
				// lowering it.
				rightFistDown = true;
			} else {
				if (!smash1) {
					bool rightReady = ReadyRightFist ();
					bool leftSlammed = SlamLeftFist ();
					if (rightReady && leftSlammed) {
						smash1 = true;
						smash2 = false;
					}
				}
				if (!smash2) {
					bool leftReady = ReadyLeftFist ();
					bool rightSlammed = SlamRightFist ();
					if (leftReady && rightSlammed) {
						smash2 = true;
						smash1 = false;
						smashesDone++;
					}
				}
			}			
			return false;
		}
		smashesDone = 0;
		return true;
	}
	
	void GoUp ()
	{
		if (Up ()) {
			currentBehaviour = Behaviours.Wait;
		}
	}
	
	/// <summary>
	/// The smooth time ping-pongs between 0 and 2 s with Time.time and is floored at 0.5, so the
	/// chase alternates between tight and loose. Target x is camera x plus force, which is copied
	/// from BobLeftAndRight unless attacking.
	/// </summary>
	void FollowCamera ()
	{
		speed = Mathf.PingPong (Time.time, 2);
		if(speed < 0.5f)
		{
			speed = 0.5f;	
		}
		if (!attacking) {
			force = GetComponent<BobLeftAndRight> ().force;
		}
		myTransform.position = Vector3.SmoothDamp (myTransform.position, new Vector3 (theCamera.transform.position.x + force, myTransform.position.y, myTransform.position.z), ref velocity, speed);
	}
	
	/// <summary>
	/// Snaps z to the far value and waits over 1 s before lerping y toward DownPos.y; since each
	/// frame only closes part of the gap, it snaps once within 0.01.
	/// </summary>
	bool Down ()
	{
		if(!firestarter)
		{
			fireAudio.audio.Stop();
			firestarter = true;
		}

		if (myTransform.position.z != DownZPos) {
			myTransform.position = new Vector3 (myTransform.position.x, myTransform.position.y, DownZPos);
		}
		
		if (delayDownTime > 1) {
			if (Vector3.Distance (myTransform.position, new Vector3 (myTransform.position.x, DownPos.y, myTransform.position.z)) > 0.01f) {
				myTransform.position = Vector3.Lerp (myTransform.position, new Vector3 (myTransform.position.x, DownPos.y, DownPos.z),  Time.deltaTime * upDownSpeed);
				return false;
			} else {
				ready = false;
				firbolgUp = false;
				myTransform.position = new Vector3 (myTransform.position.x, DownPos.y, DownPos.z);
				delayDownTime = 0;
				return true;
			}
		} else {
			delayDownTime += Time.deltaTime;
			return false;
		}
	}
	
	/// <summary>
	/// Rises at z DownZPos by exponential lerp: at 60 fps with upDownSpeed 0.5, each frame closes
	/// about 0.8% of the remaining gap. Within 0.15 of UpPos.y it snaps to UpPos, which moves z to
	/// the near value, and enables bobbing; sideways bobbing also needs allowBob and not ending.
	/// </summary>
	bool Up ()
	{
		if (firestarter) {
			fireAudio.audio.Play ();
			firestarter = false;
		}

		if (Vector3.Distance (myTransform.position, new Vector3 (myTransform.position.x, UpPos.y, myTransform.position.z)) > 0.15f) {
			myTransform.position = Vector3.Lerp (new Vector3 (myTransform.position.x, myTransform.position.y, DownZPos), new Vector3 (myTransform.position.x, UpPos.y, DownZPos), Time.deltaTime * upDownSpeed);
			return false;
		} else {
			GetComponentInChildren<BobUpAndDown>().enabled = true;
			if(allowBob && !ending)
			{
				GetComponentInChildren<BobLeftAndRight>().enabled = true;
			}
			ready = false;
			firbolgUp = true;
			myTransform.position = new Vector3 (myTransform.position.x, UpPos.y, UpPos.z);
			return true;
		}
	}
	
	/// <summary>
	/// Once the smash sequence ends, switches to ReadyFist, where both fists keep rising and
	/// completion changes no state.
	/// </summary>
	void SlamFist ()
	{
		if (MultipleSmashes ()) {
			attacking = false;
			currentBehaviour = Behaviours.ReadyFist;
			fistReadySpeed = 0.8f;
		}
	}
	
	void ReadyDown ()
	{
		if (ReadyBothFists ()) {
			currentBehaviour = Behaviours.Down;
		}
	}
	
	void ReadyFists ()
	{
		if (ReadyBothFists ()) {
		}
	}
	
	/// <summary>
	/// Moves wrist and fist down at fistSlamSpeed until either is within 0.01 of its down height.
	/// While moving, the fist is a kinematic trigger, and dust and camera shake fire every frame.
	/// On arrival, physics and collision are restored and the side is marked down.
	/// </summary>
	bool SlamLeftFist ()
	{
		if (wristL.transform.localPosition.y > wristYDownPos + 0.01f) {
			if (fistL.transform.localPosition.y > fistYDownPos + 0.01f) {
				wristL.transform.localPosition = Vector3.Lerp (wristL.transform.localPosition, new Vector3 (wristL.transform.localPosition.x, wristYDownPos, wristL.transform.localPosition.z), Time.deltaTime * fistSlamSpeed);
				fistL.transform.localPosition = Vector3.Lerp (fistL.transform.localPosition, new Vector3 (fistL.transform.localPosition.x, fistYDownPos, fistL.transform.localPosition.z), Time.deltaTime * fistSlamSpeed);
				if(leftSlam)
				{
					leftSlam = false;
					// After CrackSmasher(3), slams 1 to 3 play normal clips and raise crackcounter
					// to 3; the fourth plays a crack clip and clears isCrackSmash.
					if(!isCrackSmash || (isCrackSmash && crackcounter < crackPlay))
					{
						int rand = Random.Range(0, Slams.Length-1);
						audio.PlayOneShot(Slams[rand]);
						crackcounter ++;
					}
					else if(isCrackSmash && crackcounter == crackPlay)
					{
						int rand = Random.Range(0, CrackSlams.Length-1);
						audio.PlayOneShot(CrackSlams[rand]);
						isCrackSmash = false;
						crackcounter = 0;
					}
					StartCoroutine("leftFistActive", 1f);
				}
				Camera.mainCamera.GetComponent<CameraCode>().ShakeRotation(0.5f);
				fistDust1.GetComponent<ParticleSystem>().enableEmission = true;
				StartCoroutine("DisableFistParticles");
				fistL.rigidbody.isKinematic = true;
				fistL.collider.isTrigger = true;
				return false;
			}
		}
		fistL.rigidbody.isKinematic =false;
		fistL.collider.isTrigger = false;
		leftFistDown = true;
		leftFistUp = false;
		return true;
	}

	IEnumerator leftFistActive(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		leftSlam = true;
	}
	
	
	/// <summary>
	/// Right-hand twin of SlamLeftFist; it shares crackcounter, so slams from both hands count
	/// toward the crack slam.
	/// </summary>
	bool SlamRightFist ()
	{
		if (wristR.transform.localPosition.y > wristYDownPos + 0.01f) {
			if (fistR.transform.localPosition.y > fistYDownPos + 0.01f) {
				fistR.transform.localPosition = Vector3.Lerp (fistR.transform.localPosition, new Vector3 (fistR.transform.localPosition.x, fistYDownPos, fistR.transform.localPosition.z), Time.deltaTime * fistSlamSpeed);
				wristR.transform.localPosition = Vector3.Lerp (wristR.transform.localPosition, new Vector3 (wristR.transform.localPosition.x, wristYDownPos, wristR.transform.localPosition.z), Time.deltaTime * fistSlamSpeed);
				if(rightSlam)
				{
					rightSlam = false;
					if(!isCrackSmash || (isCrackSmash && crackcounter < crackPlay))
					{
						int rand = Random.Range(0, Slams.Length-1);
						audio.PlayOneShot(Slams[rand]);
						crackcounter ++;
					}
					else if(isCrackSmash && crackcounter == crackPlay)
					{
						int rand = Random.Range(0, CrackSlams.Length-1);
						audio.PlayOneShot(CrackSlams[rand]);
						isCrackSmash = false;
						crackcounter = 0;
					}
					StartCoroutine("rightFistActive", 1f);
				}
				Camera.mainCamera.GetComponent<CameraCode>().ShakeRotation(0.5f);
				fistDust2.GetComponent<ParticleSystem>().enableEmission = true;
				StartCoroutine("DisableFistParticles2");
				fistR.rigidbody.isKinematic =true;
				fistR.collider.isTrigger = true;
				return false;
			}
		}

		fistR.rigidbody.isKinematic =false;
		fistR.collider.isTrigger = false;
		rightFistUp = false;
		rightFistDown = true;
		return true;
	}

	IEnumerator rightFistActive(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		rightSlam = true;
	}
	
	/// <summary>
	/// Arms one crack slam sound, to play after smashLimit normal slam sounds.
	/// </summary>
	public void CrackSmasher(int smashLimit)
	{
		isCrackSmash = true;
		crackcounter = 0;
		crackPlay = smashLimit;
	}

	/// <summary>
	/// Steps both sides on each call so they fall together, and reports true once both have landed.
	/// </summary>
	bool DoubleSlam ()
	{
		bool leftSlammed;
		bool rightSlammed = SlamRightFist ();
		leftSlammed = SlamLeftFist ();
		if (rightSlammed && leftSlammed) 
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Raises wrist and fist at fistReadySpeed while both are still below their up heights; as soon
	/// as either reaches its height, it reports done and marks the side up.
	/// </summary>
	bool ReadyLeftFist ()
	{
		if (wristL.transform.localPosition.y < wristYUpPos) {
			if (fistL.transform.localPosition.y < fistYUpPos) {
				wristL.transform.localPosition = Vector3.Lerp (wristL.transform.localPosition, new Vector3 (wristL.transform.localPosition.x, wristYUpPos, wristL.transform.localPosition.z), Time.deltaTime * fistReadySpeed);
				fistL.transform.localPosition = Vector3.Lerp (fistL.transform.localPosition, new Vector3 (fistL.transform.localPosition.x, wristYUpPos, fistL.transform.localPosition.z), Time.deltaTime * fistReadySpeed);
				return false;
			}
		}
		leftFistUp = true;
		leftFistDown = false;
		return true;
	}
	
	bool ReadyRightFist ()
	{
		if (wristR.transform.localPosition.y < wristYUpPos) {
			if (fistR.transform.localPosition.y < fistYUpPos) {
				fistR.transform.localPosition = Vector3.Lerp (fistR.transform.localPosition, new Vector3 (fistR.transform.localPosition.x, wristYUpPos, fistR.transform.localPosition.z), Time.deltaTime * fistReadySpeed);
				wristR.transform.localPosition = Vector3.Lerp (wristR.transform.localPosition, new Vector3 (wristR.transform.localPosition.x, wristYUpPos, wristR.transform.localPosition.z), Time.deltaTime * fistReadySpeed);
				return false;
			}
		}
		rightFistUp = true;
		rightFistDown = false;
		return true;
	}
	
	/// <summary>
	/// Both hands are stepped every frame before combining, so neither stalls while the other
	/// moves.
	/// </summary>
	bool ReadyBothFists ()
	{
		bool rightReady = ReadyRightFist ();
		bool leftReady = ReadyLeftFist ();
		if (rightReady && leftReady) {
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Returns the side to its rest heights. A down side is raised and any other side is lowered,
	/// with targets past rest by 0.01 (wrist) and 0.1 (fist) so the lerp crosses the rest height
	/// and the check can end. Both flags are cleared on arrival.
	/// </summary>
	bool ResetLeftFist ()
	{
		if (leftFistDown) {
			if (wristL.transform.localPosition.y < defaultWristY) {
				if (fistL.transform.localPosition.y < defaultFistY) {
					wristL.transform.localPosition = Vector3.Lerp (wristL.transform.localPosition, new Vector3 (wristL.transform.localPosition.x, defaultWristY + 0.01f, wristL.transform.localPosition.z), Time.deltaTime * fistReadySpeed);
					fistL.transform.localPosition = Vector3.Lerp (fistL.transform.localPosition, new Vector3 (fistL.transform.localPosition.x, defaultFistY + 0.1f, fistL.transform.localPosition.z), Time.deltaTime * fistReadySpeed);
					return false;
				}
			}
			leftFistDown = false;
			leftFistUp = false;
			return true;
		} else {
			if (wristL.transform.localPosition.y > defaultWristY) {
				if (fistL.transform.localPosition.y > defaultFistY) {
					wristL.transform.localPosition = Vector3.Lerp (wristL.transform.localPosition, new Vector3 (wristL.transform.localPosition.x, defaultWristY - 0.01f, wristL.transform.localPosition.z), Time.deltaTime * fistReadySpeed);
					fistL.transform.localPosition = Vector3.Lerp (fistL.transform.localPosition, new Vector3 (fistL.transform.localPosition.x, defaultFistY - 0.1f, fistL.transform.localPosition.z), Time.deltaTime * fistReadySpeed);
					return false;
				}
			}
			leftFistDown = false;
			leftFistUp = false;
			return true;
		}
	}
	
	/// <summary>
	/// Right-hand twin of ResetLeftFist, driven by rightFistDown.
	/// </summary>
	bool ResetRightFist ()
	{
		if (rightFistDown) {
			if (wristR.transform.localPosition.y < defaultWristY) {
				if (fistR.transform.localPosition.y < defaultFistY) {
					fistR.transform.localPosition = Vector3.Lerp (fistR.transform.localPosition, new Vector3 (fistR.transform.localPosition.x, defaultFistY + 0.1f, fistR.transform.localPosition.z), Time.deltaTime * fistReadySpeed);
					wristR.transform.localPosition = Vector3.Lerp (wristR.transform.localPosition, new Vector3 (wristR.transform.localPosition.x, defaultWristY + 0.01f, wristR.transform.localPosition.z), Time.deltaTime * fistReadySpeed);
					return false;
				}
			}
			rightFistDown = false;
			rightFistUp = false;
			return true;
		} else {
			if (wristR.transform.localPosition.y > defaultWristY) {
				if (fistR.transform.localPosition.y > defaultFistY) {
					fistR.transform.localPosition = Vector3.Lerp (fistR.transform.localPosition, new Vector3 (fistR.transform.localPosition.x, defaultFistY - 0.1f, fistR.transform.localPosition.z), Time.deltaTime * fistReadySpeed);
					wristR.transform.localPosition = Vector3.Lerp (wristR.transform.localPosition, new Vector3 (wristR.transform.localPosition.x, defaultWristY - 0.01f, wristR.transform.localPosition.z), Time.deltaTime * fistReadySpeed);
					return false;
				}
			}
			rightFistDown = false;
			rightFistUp = false;
			return true;
		}
	}
	
	/// <summary>
	/// Steps both sides before combining. It reports done and re-enables sideways bobbing only when
	/// allowBob is set and ending is false; otherwise it returns false even with both fists at
	/// rest.
	/// </summary>
	bool ResetFists ()
	{
		bool RightFist = ResetRightFist ();
		bool LeftFist = ResetLeftFist ();
		if (RightFist && LeftFist && allowBob && !ending) {
			GetComponent<BobLeftAndRight> ().enabled = true;
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Timeline of the first rise: rocks start at 9 s and 10 s, stop at 12 s, and the body sinks at
	/// 14 s.
	/// </summary>
	IEnumerator DelayRockEmission ()
	{
		yield return new WaitForSeconds (9f);
		rock1.GetComponent<ParticleSystem> ().enableEmission = true;
		yield return new WaitForSeconds (1f);
		rock2.GetComponent<ParticleSystem> ().enableEmission = true;
		yield return new WaitForSeconds (2f);
		rock1.GetComponent<ParticleSystem> ().enableEmission = false;
		rock2.GetComponent<ParticleSystem> ().enableEmission = false;
		yield return new WaitForSeconds (2);
		TriggerDown ();
	}
	
	/// <summary>
	/// Ends the left dust 0.2 s after it starts; every slam frame starts another copy, so dust
	/// stops about 0.2 s after the last one.
	/// </summary>
	IEnumerator DisableFistParticles ()
	{
		yield return new WaitForSeconds (0.2f);
		fistDust1.GetComponent<ParticleSystem> ().enableEmission = false;
	}

	IEnumerator DisableFistParticles2 ()
	{
		yield return new WaitForSeconds (0.2f);
		fistDust2.GetComponent<ParticleSystem> ().enableEmission = false;
	}
	
	/// <summary>
	/// Makes the left fist collider a trigger from 0.2 s to 0.4 s after the coroutine starts.
	/// </summary>
	IEnumerator FistLTrigger ()
	{
		yield return new WaitForSeconds (0.2f);
		fistL.collider.isTrigger = true;
		yield return new WaitForSeconds (0.2f);
		fistL.collider.isTrigger = false;
	}
	
	IEnumerator FistRTrigger ()
	{
		yield return new WaitForSeconds (0.2f);
		fistR.collider.isTrigger = true;
		yield return new WaitForSeconds (0.2f);
		fistR.collider.isTrigger = false;
	}
	
	/// <summary>
	/// Enables the separate left fist collider object for 0.7 s.
	/// </summary>
	IEnumerator FistLCollider ()
	{
		fistLCollider.GetComponent<Collider> ().enabled = true;
		yield return new WaitForSeconds (0.7f);
		fistLCollider.GetComponent<Collider> ().enabled = false;
	}
	
	IEnumerator FistRCollider ()
	{
		fistRCollider.GetComponent<Collider> ().enabled = true;
		yield return new WaitForSeconds (0.7f);
		fistRCollider.GetComponent<Collider> ().enabled = false;
	}

	/// <summary>
	/// Once ending is set, Up and ResetFists no longer re-enable sideways bobbing.
	/// </summary>
	public void SetEnd ()
	{
		ending = true;
	}
}
