/*
 * Makes a bottle explode when stunned. It plays the explosion and disables the collider so the
 * bottle can't be hit again, then reports to TheMoonShine for the bottle count. It hurts Gustalach
 * or the hero if either is within 5 units, and a coroutine destroys the bottle one second later.
 */
using UnityEngine;
using System.Collections;

public class Moonshine : MonoBehaviour {
	
	private GameObject gust;
	public GameObject sprite;
	public GameObject moonshine;
	private GameObject hero;
	public bool isSnailcamp2;
	public GameObject objectToMessageTo;
	
	void Start () {
		hero = GameObject.FindGameObjectWithTag("Hero");
		gust = GameObject.Find("Gustalach");
	}

	public void Stun () {
		PackedSprite PS = sprite.GetComponent<PackedSprite>();
		PS.DoAnim("Explode");
		StartCoroutine("DestroyShine");
		audio.Play();
		
		BoxCollider box = GetComponent<BoxCollider>();
		
		box.enabled = false;
		
		if(transform.root != null && transform.root.name == "TheMoonShine") {
			Debug.Log("Explode the moonshine");
			SendMessageUpwards("MoonshineDestroyed");	
		}
		
		// 20 is the amount Gustalach's TakeDamage treats as death, and it is sent only while he is
		// Untagged.
		if(Vector3.Distance(gust.transform.position, transform.position) < 5) {
			if(gust.tag == "Untagged") {
				gust.BroadcastMessage("TakeDamage",20);
				Hero.heroIsActive = true;
			}
		}
		
		if(Vector3.Distance(hero.transform.position, transform.position) < 5) {
			hero.BroadcastMessage("TakeDamage", 1);
		}
	}
	
	private void ExplodeDone(SpriteBase sprite){
		
		// Checks the direct parent, whereas Stun checks the root.
		if(transform.parent != null && transform.parent.name == "TheMoonShine") {
			SendMessageUpwards("MoonshineDestroyed");	
		}
		
		Debug.Log("Destryed");
	}
	
	IEnumerator DestroyShine() {
		if (isSnailcamp2 == true) {
			objectToMessageTo.BroadcastMessage("CreatePoteen");
		}
		yield return new WaitForSeconds(1f);
		Destroy(moonshine.gameObject);
	}
}
