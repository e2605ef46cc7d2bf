/*
 * Passes damage taken by this child hit area to the parent's EnemyDamage. Stun does nothing.
 */
using UnityEngine;

public class TrollDamage : MonoBehaviour{
	public void TakeDamage(int damage){
		transform.parent.GetComponent<EnemyDamage>().TakeDamage(damage);
	}
	
	public void Stun(){}
}
