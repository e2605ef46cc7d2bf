using UnityEngine;
using System.Collections;

/// <summary>
/// Asleep until the hero is within wakeUpRadius, then wakeUp until the wake animation ends, then
/// agro. In agro, canAttack gates one attack at a time.
/// </summary>
public class TrollBehaviour : MonoBehaviour {
	public enum Behaviors {
		asleep = 1,
		wakeUp = 2,
		agro = 3,
		dead = 4,
	}

	private bool Alive = true;
	private GameObject Hero;
	public GameObject LevelLoader;
	public float range = 0.0f;
	public float damage;
	public Behaviors currentBehavior;
	private Vector3 moveVector;
	public float moveSpeed;
	public float attackRange;
	public float wakeUpRadius;
	public float northAttackRange = 2f;
	public float southAttackRange = 5f;
	private bool canAttack = true;
	private bool isCrazy = false;
	public GameObject doorCollider,lookat;
	public float trollRestTime = 2f;
	private bool trollRest = false;
	
	public AudioClip[] AttackSound;
	public AudioSource MusicPlayer;
	PackedSprite Doory;
	public GameObject DungeonDoor;

	public int whichAttack;
	void Awake () {
		if (DungeonDoor != null)
			Doory = DungeonDoor.GetComponent<PackedSprite>();
		// The hero is found by tag once, so it must be in the scene at Awake.
		if (Hero==null)
			Hero = GameObject.FindGameObjectWithTag("Hero");
		if(range==0f){
			range = 10f;
		}
		currentBehavior = Behaviors.asleep;
		if (moveSpeed == 0)
			moveSpeed = 2;
		if (attackRange == 0)
			attackRange = 4f;
		// Always 10, whatever the inspector holds.
		wakeUpRadius = 10;
	}

	void Update () {
		if(Alive && !IsPaused.isPaused){
			// Below 20% health (under 20 of 100) the troll gains 1 speed once and takes the ranged
			// attack path.
			if(!isCrazy && GetComponent<EnemyDamage>().Health < (int)(GetComponent<EnemyDamage>().MaxHealth * .2f))
			{
				moveSpeed += 1;
				isCrazy = true;
			}
			switch (currentBehavior){// Makes the Troll change its behaviors depending on if its alive, asleep, active or dead//
			case Behaviors.asleep:
				beAsleep();
				break;
			case Behaviors.wakeUp:
				beWakeUp();
				break;
			case Behaviors.agro:
				beAgro();
				break;
			case Behaviors.dead:
				beDead();
				break;
			}
		}
		else if(audio.isPlaying && IsPaused.isPaused)
			audio.Stop();
	}

	void beAsleep () {
		moveVector = Hero.transform.position - transform.position;
		if(moveVector.magnitude<wakeUpRadius){
			currentBehavior = Behaviors.wakeUp;
		}
	}
	
	void beWakeUp () {
		// Sent every frame while waking. The state changes only when theSleeperHasAwoken comes
		// back from the animation.
		BroadcastMessage("animateWakeUp");
	}
	
	void theSleeperHasAwoken() {
		audio.Stop();
		currentBehavior = Behaviors.agro;
		// Music starts except in levels named dungeon_morrigan* or Arena*.
		if(!Application.loadedLevelName.StartsWith("dungeon_morrigan") && !Application.loadedLevelName.StartsWith("Arena")){
			MusicPlayer.audio.Play();
		}
	}
	void beAgro(){//controls the troll's attacks//
		if(canAttack == true){
			BroadcastMessage("StartMoving");
			//calculating the distance and the angle that the enemy has to move in order to chase the hero and if he's close enough to attack//
			moveVector = Hero.transform.position-transform.position;
			// A positive angle means the hero is above. With the defaults the troll attacks from 2
			// units below the hero and from 5 units above.
			if(getAngle(moveVector) > 0)
			{
				attackRange = northAttackRange;
			}
			else {
				attackRange = southAttackRange;
			}
			if(moveVector.magnitude>attackRange){ //if the enemy is farther away than his attack range, he will chase the player//
				BroadcastMessage("animateWalk", getAngle(moveVector));//controls the animations
				// Z is zeroed so the chase stays in the XY plane.
				moveVector = new Vector3(moveVector.x, moveVector.y, 0);//controls the enemy's movements//
				GetComponent<CharacterController>().Move(moveVector.normalized * moveSpeed * Time.deltaTime);
			}
			else{
				// Kept normalized so the later attack steps aim and place the weapon with it.
				moveVector = (Hero.transform.position-transform.position).normalized;//after the enemy is close enough to attack the player, he stops in order to start the attack//
				Attack();
			}
		}
	}
	
	void Recovering()
	{
		BroadcastMessage("AnimateRecover");
	}

	void Resting()
	{
		BroadcastMessage("AnimateRest");
	}

	void Attack() {//what happens when the troll is attacking//
		BroadcastMessage("StopMoving"); //stops the move when its attacking//
		// beAgro does nothing until trollCanAttackAgain, sent when the ranged or recover animation
		// ends.
		canAttack = false;
		StartCoroutine("AttackPause");
	}
	
	/// <summary>
	/// Timeline: a 0.5 s windup, then the animation. ApplyDamage waits 0.4 s more, and the melee
	/// troll another 0.5 s, so a melee hit lands about 1.4 s after Attack.
	/// </summary>
	IEnumerator AttackPause (){//the delay when the attack starts until the enemy has to attack again//
		if(Alive){
			yield return new WaitForSeconds(0.5f);
			if (isCrazy) {//ranged troll is more complex because of the ranged attack//
				BroadcastMessage("AnimateRangedAttack", getAngle(moveVector));
				if(Vector3.Distance(transform.position,Hero.transform.position) > 1.5f)//if the player is far away from the enemy when attacking, shoot, else damage the player//
				{
					BroadcastMessage("useTheWeapon", moveVector.normalized);
				}
				else{
					Hero.BroadcastMessage ("TakeDamage",1);
				}
			}
			else {//non-ranged troll doesn't have the ranged attack//
				BroadcastMessage("animateAttack", getAngle(moveVector));//controls the attack animations//
			}
			StartCoroutine(ApplyDamage());
		}
		
	}
	
	IEnumerator ApplyDamage (){ //delay controlling for the attack animation//
		BroadcastMessage("StopMoving");
		// AttackSound must hold at least one clip. The integer Random.Range can pick any index.
		audio.PlayOneShot(AttackSound[Random.Range(0,AttackSound.Length)]);
		yield return new WaitForSeconds(0.4f);
		if(isCrazy && Application.loadedLevelName.StartsWith("dungeon_troll")) //screen shake if having the bigger, crazier troll//
		{
			Camera.mainCamera.GetComponent<CameraCode>().ShakeRotationZ(0.75f);
		}
		if(!isCrazy){//if the player is close to the enemy when the attack starts, he gets damaged, if he's not close, the enemy shoots//
			
			yield return new WaitForSeconds(0.5f);
			if(Vector3.Distance(transform.position,Hero.transform.position) > 1.5f){
				BroadcastMessage("useTheWeapon", moveVector.normalized);
			}
			else{
				Hero.BroadcastMessage ("TakeDamage",1);
			}
		}
		
	}//end animations and attacks//

	/// <summary>
	/// whichAttack cycles 0, 1, 2, 0. At 2 the next pause is the long rest.
	/// </summary>
	void trollCanAttackAgain(){
		if(whichAttack >= 2)
		{
			whichAttack = 0;
		}
		else
		{whichAttack++;}
		BroadcastMessage("putAwayTheWeapon");
		canAttack = true;
	}
	void TrollIsResting() {
		if(Alive){
			
			BroadcastMessage("StopMoving");
			// moveVector is normalized at this point, so the weapon sits 0.5 units toward the
			// hero.
			BroadcastMessage("useTheWeapon", moveVector/2);
			BroadcastMessage("AnimateRest", getAngle(moveVector));
			StartCoroutine("PauseAfterAttack");
			if(Application.loadedLevelName.StartsWith("dungeon_troll")){
				Camera.mainCamera.GetComponent<CameraCode>().ShakeRotationZ(0.5f);
			}
		}
	}

	void TrollIsRecovering() {
	}

	/// <summary>
	/// At whichAttack 2 the troll rests for trollRestTime (default 2 s), otherwise a fifth of it
	/// (0.4 s). trollRest is true only during the long rest.
	/// </summary>
	IEnumerator PauseAfterAttack (){
		if(Alive){
			BroadcastMessage("StopMoving");
			BroadcastMessage("putAwayTheWeapon");
			if(whichAttack == 2)
			{trollRest = true;
				yield return new WaitForSeconds(trollRestTime);}
			else
			{yield return new WaitForSeconds(trollRestTime/5);}
			BroadcastMessage("AnimateRecover", getAngle(moveVector));
			trollRest = false;
		}
	}

	void beDead () {
		BroadcastMessage("StopMoving");
	}
	
	/// <summary>
	/// Returns degrees in [-180, 180], where 0 points along +x and 90 along +y.
	/// </summary>
	private float getAngle(Vector3 direction){//angle calculations for every animations, used to rotate the enemy correctly//
		float angle = Mathf.Atan2(direction.y, direction.x);
		while (angle < -Mathf.PI) {
			angle += 2 * Mathf.PI;
		}
		while (angle > Mathf.PI) {
			angle -= 2 * Mathf.PI;
		}
		return angle * Mathf.Rad2Deg;
	}
	
	/// <summary>
	/// Only dungeon_troll levels run the door sequence. It expects at least three TrollDamage
	/// children: the first two are lowered one unit and the third loses its collider.
	/// </summary>
	void stopDoingStuff(){
		if(Application.loadedLevelName.StartsWith("dungeon_troll")) {
			StopAllCoroutines();
			Hero.GetComponent<Hero>().attackRange = 3f;//put attackrange up to show how to do it
			StartCoroutine("DoorOpening");
			audio.Stop();
			BroadcastMessage("StopMoving");
		}
		Alive = false;
		tag = "Untagged";
		TrollDamage[] enemyDamageScripts = GetComponentsInChildren<TrollDamage>();
		enemyDamageScripts[0].transform.tag = "Untagged";
		enemyDamageScripts[0].transform.Translate(-Vector3.up);
		enemyDamageScripts[1].transform.tag = "Untagged";
		enemyDamageScripts[1].transform.Translate(-Vector3.up);
		enemyDamageScripts[2].transform.tag = "Untagged";
		enemyDamageScripts[2].transform.collider.enabled = false;
		GetComponentInChildren<TrollWeapon>().gameObject.collider.enabled = false;
	}

	/// <summary>
	/// The door opens in order: pan after 2 s, "on" after 3 s more, "open" after 2 s, "Opened"
	/// after 1 s. The exit is enabled about 8 s after death.
	/// </summary>
	public IEnumerator DoorOpening()
	{
		yield return new WaitForSeconds(2);
		Camera.mainCamera.GetComponent<CameraCode>().StartPan(lookat.gameObject, false);
		yield return new WaitForSeconds(3);
		Doory.DoAnim("on");
		yield return new WaitForSeconds(2);
		Doory.DoAnim("open");
		yield return new WaitForSeconds(1);
		Doory.DoAnim("Opened");
		doorCollider.GetComponent<BoxCollider>().enabled = false;
		LevelLoader.GetComponent<BoxCollider>().enabled = true;
		Camera.mainCamera.GetComponent<CameraCode>().PanBackToHero();
	}
	
	// Reduces health on TakeDamage call
	public void TakeDamage (int Damage) {
		// Damage reaches EnemyDamage only while the troll is in its long rest.
		if(trollRest == true)
		{GetComponent<EnemyDamage>().TakeDamage(Damage);}
		else if (Damage > 1) 
		{
			GetComponent<EnemyDamage>().Health += Damage - 1;
		}
	}

	void Stun () {

	}
}
