/*
 * A weapon trigger that damages the hero only during an attack. Attack sets the flag, and each
 * entry of a Hero-tagged collider while it is set broadcasts TakeDamage with Damage.
 * attackCompleteResetWeapon clears the flag and snaps the weapon back to its parent.
 */
using UnityEngine;

public class GuardianWeapon : MonoBehaviour {

	public bool Attacking = false;
	public int Damage = 10;
	// Use this for initialization
	public void Awake () {
		Attacking = false;
	}
	
	public void Attack () {
		Attacking = true;
	}
	
	void OnTriggerEnter(Collider other)
    {	
		if(Attacking == true && other.gameObject.tag == "Hero")
		{
			other.gameObject.BroadcastMessage("TakeDamage", Damage);
			Debug.Log("we are hitting the Hero");
		}
    }
	
	void attackCompleteResetWeapon() 
	{
		if(Attacking == true) 
		{
			Attacking = false;
		}
		this.transform.position = transform.parent.position;
	}
}
