using UnityEngine;
using System.Collections;

/// <summary>
/// Drives the boss fight as one trigger that is moved along the level: each time the hero enters
/// it, it fires the current step and jumps to the x position of the next trigger object.
/// </summary>
public class TriggerUp : MonoBehaviour {
	
	public GameObject attack;			//trigger to attack
	public GameObject attack2;			//2nd attack
	public GameObject attack3;			//3rd attack
	
	public GameObject down1;			//trigger to stop (first crack)
	public GameObject down2;			//trigger to stop (second crack)
	
	public GameObject up1;				//first trigger (intro of fight - cliff piece 3 falling)
	public GameObject up2;				//trigger to start again
	public GameObject up3;				//trigger to start again
	
	private GameObject firBolg;			//well need the firbolg object
	private GameObject hero;
	private GameObject CameraFollowObject;
	
	/// <summary>
	/// Step counter for OnTriggerEnter; it starts at 0, so the first entry only runs the intro and
	/// the attack steps begin at 1.
	/// </summary>
	private int whichTrig;
	
	public GameObject cliffPiece1;
	public GameObject cliffPiece2;
	public GameObject cliffPiece3;
	public GameObject endCliff;			//this is used to shake the end cliff at the end of the level

	
	public GameObject heroSprite;		//when player gets hit flash hero to let them know
	
	private bool first = true;
	public GameObject crack1;			//it will crack the ground behind Hurley when his ass smashes down
	public GameObject crack2;
	public GameObject crack3;
	
	private float crackDelay = 8f;		//time in between the Fir Bolg attacks	

	public GameObject RocksEnd;			//at the end we will briefly activate this to hide the other rocks before they object
	public GameObject hurtFlash;		//using the flash effect to show the player they got hit, this flash sprite will be activated instead of hero sprite
	
	public float moveX;					//amount to move camera when resetting
	public float delayShake;			//allows wind sound to start playing before rock exit begins

	public float fallSpeed;				//how fast the cliff pieces fall

	public ParticleSystem dust;			//generic explosion of dust where rocks fall
	public ParticleSystem rocks;		//the rock slide to indicate new direction - towards village
	
	public ParticleSystem HurtSmoke1;	//smoke coming up for first smash
	public ParticleSystem HurtSmoke2;
	public ParticleSystem HurtSmoke3;
	public ParticleSystem HurtSmoke4;
	
	public GameObject rockSlide;		//small rocks sliding across bottom, indicates we need to move away from attack 
	public GameObject rockSlideAudio;	//this is for the fade in and fade out for the rock slide (starts when we begin)
	public GameObject musicPlayaaa;		//this is the music player which is made silent when the godbolg moves into position
	
	private GameObject startPosition;
	private GameObject restartPosition;
	public AudioClip shortRumble;
	public AudioClip mediumRumble;
	public AudioClip longRumble;
	
	/// <summary>
	/// Static, so it survives scene reloads and counts every load of this level in the session; any
	/// value above 1 means a respawn.
	/// </summary>
	static int attempts = 0;
	
	void Awake(){
		attempts ++;
		
		// On a respawn the hero is moved to RestartPosition and the exit is pointed East, so the
		// intro is not replayed from the level start.
		if(attempts > 1){
			//when the player respawns this will take care of that
			GameObject.FindGameObjectWithTag("Exit").GetComponent<LevelLoader>().NextScreenStartPosition = LevelLoader.ScreenStartPosition.East;
			GameObject.FindGameObjectWithTag("Hero").transform.position = GameObject.Find("RestartPosition").transform.position;	
		}
	}
	
	// Use this for initialization
	void Start () {
		firBolg = GameObject.Find("FirBolg");
		CameraFollowObject = GameObject.Find("CameraFollow");
	}
	
	void OnTriggerEnter(Collider other) {	
		if(other.tag == "Hero"){			
			
			
			// The intro runs once; first is cleared here before the coroutine starts, so
			// re-entering during the intro cannot start it twice.
			if(first == true){
				first = false;
				Hero.heroIsActive = false;
				StartCoroutine("StartSequence");
			}
			
			// Steps run in order 1 to 8, one per entry. Each step moves this trigger to the marker
			// for the next step, so the markers must be placed in the order the hero reaches them.
			if(whichTrig == 1){
				//the first row of vars is all the actions required to execute the first attack - the actions are executed before
				//the next trigger is activated
				firBolg.BroadcastMessage("TriggerUp");
				transform.position = new Vector3(attack.transform.position.x, transform.position.y, transform.position.z);
			}
			else if(whichTrig == 2){
				// The numbers passed to CrackSmasher differ per attack (7, then 6), just as
				// SecondCrack waits 1.5 seconds less than FirstCrack.
				firBolg.BroadcastMessage("CrackSmasher", 7);
				firBolg.BroadcastMessage("Attack");
				transform.position = new Vector3(down1.transform.position.x, transform.position.y, transform.position.z);
				StartCoroutine("FirstCrack");
			}
			else if(whichTrig == 3){
				firBolg.BroadcastMessage("TriggerDown");
				transform.position = new Vector3(up2.transform.position.x, transform.position.y, transform.position.z);
			}
			
			else if(whichTrig == 4){
				firBolg.BroadcastMessage("TriggerUp");
				transform.position = new Vector3(attack2.transform.position.x, transform.position.y, transform.position.z);
			}		
			else if(whichTrig == 5){
				firBolg.BroadcastMessage("CrackSmasher", 6);
				firBolg.BroadcastMessage("Attack");
				transform.position = new Vector3(down2.transform.position.x, transform.position.y, transform.position.z);
				StartCoroutine("SecondCrack");
			}
			else if(whichTrig == 6){
				firBolg.BroadcastMessage("TriggerDown");
				transform.position = new Vector3(up3.transform.position.x, transform.position.y, transform.position.z);
			}
			
			else if(whichTrig == 7){
				transform.position = new Vector3(attack3.transform.position.x, transform.position.y, transform.position.z);				
			}
			else if(whichTrig == 8){
				StartCoroutine("FinalSequence");	
				firBolg.BroadcastMessage("SetEnd");
			}
			// Counts on past 8, so later entries match no step and do nothing.
			whichTrig++;
		}
	} 
	
	/// <summary>
	/// Timed to run alongside the intro: 13 s after it starts, the rock slide and camera pan take
	/// over and the hero can move again.
	/// </summary>
	IEnumerator DelayCameraPan() {
		yield return new WaitForSeconds(13f);
		rocks.GetComponent<ParticleSystem>().emissionRate = 4;
		rockSlideAudio.audio.Play();
		// The slide is moved by moveX less the camera's left limit offset, so with moveX 20 and
		// offset 5 it moves 15 units.
		iTween.MoveBy(rockSlide, new Vector3(moveX - Camera.mainCamera.GetComponent<CameraCode>().leftLimitOffset, 0, 0), 1f);
		Hero.heroIsActive = true;
		yield return new WaitForSeconds(3);
		// The camera is handed to CameraFollow only after the 3 s wait, once the rock slide has
		// moved into place.
		Camera.mainCamera.GetComponent<CameraCode>().PanSpeed = 45;
		Camera.mainCamera.GetComponent<CameraCode>().target = CameraFollowObject;
		CameraFollowObject.BroadcastMessage("Activate");
		GameObject.FindGameObjectWithTag("Hero").GetComponent<Hero>().Speed = 6f;
		yield return new WaitForSeconds(1);
		rocks.GetComponent<ParticleSystem>().emissionRate = 15;	
	}

	/// <summary>
	/// Intro rumble with rising shakes (1, 1.5, 9, 4.2); the hero is turned North and stays
	/// inactive until DelayCameraPan frees it.
	/// </summary>
	IEnumerator StartSequence() {
		audio.PlayOneShot(shortRumble);
		Camera.mainCamera.GetComponent<CameraCode>().ShakeRotation (1f);
		yield return new WaitForSeconds(2.7f);
		audio.PlayOneShot(mediumRumble);
		Camera.mainCamera.GetComponent<CameraCode>().ShakeRotation (1.5f);
		GameObject.FindGameObjectWithTag("Hero").GetComponent<Hero>().CurrentDirection = Hero.Direction.North;
		GameObject.FindGameObjectWithTag("Hero").GetComponent<Hero>().currentAction = Hero.Action.Follow;
		yield return new WaitForSeconds(3);
		Camera.mainCamera.GetComponent<CameraCode>().ShakeRotation (9f);
		audio.PlayOneShot(longRumble);
		yield return new WaitForSeconds(2);
		firBolg.BroadcastMessage("TriggerUp");
		StartCoroutine("DelayCameraPan");
		first = false;
		// The trigger moves to up1 only after the intro, so the hero's next entry runs step 1.
		transform.position = new Vector3(up1.transform.position.x, transform.position.y, transform.position.z);
		// delayShake lets the wind sound start playing before the last shake and the music.
		yield return new WaitForSeconds(delayShake);
		Camera.mainCamera.GetComponent<CameraCode>().ShakeRotation (4.2f);
		musicPlayaaa.audio.Play();
	}

	IEnumerator FirstCrack(){
		// The crack appears crackDelay seconds (8) after the attack starts, in time with the smash
		// landing.
		yield return new WaitForSeconds(crackDelay);
		crack2.renderer.enabled = true; 
		HurtSmoke1.GetComponent<ParticleSystem>().enableEmission = true;		
	}
	
	IEnumerator SecondCrack(){
		yield return new WaitForSeconds(crackDelay - 1.5f);
		crack1.renderer.enabled = true;	
		HurtSmoke2.GetComponent<ParticleSystem>().enableEmission = true;
	}
	
		
	/// <summary>
	/// Ending: the boss is fixed above the hero, smashes, the cliff pieces fall in the order 2, 3,
	/// 1, then the end cliff and the hero drop together.
	/// </summary>
	IEnumerator FinalSequence(){
		hero = GameObject.FindGameObjectWithTag("Hero");
		Hero.heroIsActive = false;
		// Bobbing is stopped before the boss is snapped to the hero's x, so the attack lands on
		// the hero.
		firBolg.GetComponent<BobLeftAndRight>().force = 0;
		firBolg.GetComponent<BobLeftAndRight>().enabled = false;
		Camera.mainCamera.GetComponent<CameraCode>().ShakeRotation (0.5f);
		audio.PlayOneShot(mediumRumble);
		yield return new WaitForSeconds(3f);
		GameObject.FindGameObjectWithTag("Hero").GetComponent<Hero>().CurrentDirection = Hero.Direction.North;
		Camera.mainCamera.GetComponent<CameraCode>().ShakeRotation (3f);	
		float xPos = hero.transform.position.x;
		firBolg.transform.position = new Vector3(xPos, firBolg.transform.position.y, firBolg.transform.position.z);
		firBolg.BroadcastMessage("TriggerUp");
		yield return new WaitForSeconds(4);
		firBolg.BroadcastMessage("Attack");
		// Waits crackDelay + 1 (9 s), one second more than the first crack.
		yield return new WaitForSeconds(crackDelay + 1);
		audio.PlayOneShot(longRumble);
		Camera.mainCamera.GetComponent<CameraCode>().ShakeRotation (18f);
		HurtSmoke3.GetComponent<ParticleSystem>().enableEmission = true;
		HurtSmoke4.GetComponent<ParticleSystem>().enableEmission = true;
		crack3.renderer.enabled = true;	
		yield return new WaitForSeconds(1f);
		iTween.MoveBy(cliffPiece2, new Vector3(0, -10, 0), fallSpeed);
		yield return new WaitForSeconds(0.7f);
		iTween.MoveBy(cliffPiece3, new Vector3(0, -10, 0), fallSpeed);
		yield return new WaitForSeconds(0.7f);
		iTween.MoveBy(cliffPiece1, new Vector3(0, -10, 0), fallSpeed);
		yield return new WaitForSeconds(2f);
		firBolg.BroadcastMessage("TriggerDeath");
		yield return new WaitForSeconds(4f);
		iTween.MoveBy(endCliff, new Vector3(0, -10, 0), fallSpeed);
		iTween.MoveBy(hero, new Vector3(0, -10, 0), fallSpeed);
		// The exit is set to South only after the fall, so leaving before that still uses the East
		// entry set on respawn.
		GameObject.FindGameObjectWithTag("Exit").GetComponent<LevelLoader>().NextScreenStartPosition = LevelLoader.ScreenStartPosition.South;
	}

}
