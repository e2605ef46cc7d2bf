/*
 * Every five seconds after a two-second delay, plays the tree's Attack animation and sound, and
 * deals 1 damage to the Hero-tagged object when it stands near.
 */
using UnityEngine;

public class AttackTree : MonoBehaviour {
	
	private PackedSprite treeSprite;
	
	public GameObject Tree;
	private GameObject hero;
	
	public AudioClip attackSound;
	
	void Awake(){
		hero = GameObject.FindGameObjectWithTag("Hero");
		if(Tree.GetComponent<PackedSprite>() != null){
			treeSprite = Tree.GetComponent<PackedSprite>();
		}
		InvokeRepeating("Attack", 2.0f, 5.0f);
	}
	
	void Attack(){
		treeSprite.DoAnim("Attack");
		audio.PlayOneShot(attackSound);
		// A squared distance under 6 means within about 2.45 units, which avoids a square root.
		if((hero.transform.position - transform.position).sqrMagnitude < 6.0f)
			hero.BroadcastMessage("TakeDamage", 1);
	}
	
}
