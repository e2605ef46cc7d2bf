/*
 * Reusable projectile kept as a child of its shooter. Awake hides it and records its parent and
 * local start. Shoot enables it, detaches it at the parent's position and moves it each frame
 * along the flattened direction. After LifeTime, or on hitting an Enemy trigger, it is hidden and
 * reattached at its start, and available returns to true.
 */
using UnityEngine;
using System.Collections;

public class Ball : MonoBehaviour {
	
	public bool available = true;
	public bool shooting = false;
	public float Speed = 10.0f;
	public float LifeTime = 1.0f;
	Vector3 startPos;
	public Vector3 shootVector;
	int damage;
	
	public AudioClip[] projectileSound;
	private Transform myParrent;
	
	void Awake(){
		collider.enabled = false;
		myParrent = transform.parent;
		startPos = transform.localPosition;
		renderer.enabled = false;
			particleSystem.enableEmission = false;
	}
	
	void Update () {
		if(shooting){
			// Translate defaults to Space.Self, so the ball's own rotation turns shootVector.
			transform.Translate(shootVector * Speed * Time.deltaTime);
		}
	}
	
	public void Shoot(Vector3 direction, int Damage){
		audio.PlayOneShot(projectileSound[Random.Range(0, projectileSound.Length)]);
		particleSystem.enableEmission = true;
		collider.enabled = true;
		renderer.enabled = true;
		shootVector = direction;
		shootVector = new Vector3(shootVector.x, shootVector.y, 0);
		damage = Damage;
		available = false;
		shooting = true;
		StartCoroutine("Reset");
		// The world position is copied from the parent before detaching, so the shot starts at the
		// shooter.
		transform.position = transform.parent.position;
		transform.parent = null;
	}
	
	IEnumerator Reset(){
		yield return new WaitForSeconds(LifeTime);
		renderer.enabled = false;
		particleSystem.enableEmission = false;
		collider.enabled = false;
		transform.parent = myParrent;
		transform.localPosition = startPos;
		available = true;
		shooting = false;
	}
	
	void OnTriggerEnter(Collider other){
		if(other.tag == "Enemy"){
			other.BroadcastMessage("Stun");
			
			
				available = true;
				shooting = false;
					// Stopping by name works because Reset was started by name; without this, a
					// pending Reset from this shot could hide a later shot early.
					StopCoroutine("Reset");
				
				renderer.enabled = false;
				particleSystem.enableEmission = false;
				collider.enabled = false;
				transform.parent = myParrent;
				transform.localPosition = startPos;
				available = true;
				shooting = false;
		}
	}
	
	void OnCollisionEnter(Collision collision){
		Debug.Log("Collide");
			if(collision.gameObject.collider.tag == "Enemy"){
				Debug.Log("Enemy");
				collision.collider.BroadcastMessage("TakeDamage", damage);
		}
		
	}
}
