using UnityEngine;

public class TrollWeapon : MonoBehaviour {

	private bool Attacking = false; //creates a boolean to control if it's attacking or not//
	public int Damage = 2;
	public float rangeToHit;
	void Awake(){
		// Always 2 after Awake, whatever the inspector holds.
		Damage = 2;
		if(rangeToHit == 0)
			rangeToHit = 4f; //when attacking, the enemy has a 4f range to start the attack//
	}

	void useTheWeapon (Vector3 moveVector){//weapon control//
		// The collider is live only between useTheWeapon and putAwayTheWeapon.
		collider.enabled = true;
		Attacking = true;
		moveTheWeapon(moveVector);
	}

	void moveTheWeapon(Vector3 moveVector){
		transform.localPosition = moveVector;
	}

	void OnTriggerEnter (Collider other){//when enemy hit the player, damage player//
		// Attacking is cleared after the first hit, so one swing damages only once.
		if(Attacking && other.gameObject.tag == "HeroWeapon"){
			other.gameObject.SendMessageUpwards("TakeDamage",Damage);
			Attacking = false;
		}
	}
	
	void putAwayTheWeapon(){//puts the weapon away//
		Attacking = false;
		collider.enabled = false;
		transform.localPosition = Vector3.zero;
	}
}
