/*
 * Thrusts this weapon collider 3 units along a direction for a swing and resets it afterward;
 * while enabled, touching a HeroWeapon-tagged collider sends TakeDamage up that object's
 * hierarchy.
 */
using UnityEngine;

public class SavageAttack : MonoBehaviour {
	
	Vector3 originalPos;
	
	public int damage = 1;
	
 	void Start () {
		GetComponent<Collider>().enabled = false;
		originalPos = transform.localPosition;
	}
	
	public void MoveWeapon(Vector3 direction) {
		GetComponent<Collider>().enabled = true;
		transform.Translate(direction*3, Space.World);
	}
	
	public void MoveWeaponBack() {
		GetComponent<Collider>().enabled = false;
		transform.localPosition = originalPos;
	}
	
	private void OnTriggerEnter(Collider other) {
		if(other.transform.tag == "HeroWeapon") {
			other.gameObject.SendMessageUpwards("TakeDamage", damage);
		}
	}
}
