/*
 * When the Hero enters this trigger, it silences the music player, sets the Hero idle and
 * inactive, wakes the enemy, starts Sheela's music and disables itself so it fires only once. One
 * second later the Hero is turned west, and after timeToHornBlow seconds gustalach is woken.
 */
using UnityEngine;
using System.Collections;

public class WastlelandTriggerEnemy : MonoBehaviour {

	public GameObject enemyToTrigger;
	public GameObject gustalach;
	public float timeToHornBlow;
	public GameObject Musicplayer;
	public GameObject SheelaMusic;

	void OnTriggerEnter (Collider other) {
		if(other.tag == "Hero") {
			Musicplayer.BroadcastMessage("StopList");
			Musicplayer.audio.volume = 0;
			Musicplayer.audio.Stop();
			Hero.heroIsActive = false;
			GameObject.FindGameObjectWithTag("Hero").GetComponent<Hero>().currentAction = Hero.Action.Idle;
			StartCoroutine("DelayTurn");
			enemyToTrigger.BroadcastMessage("WakeUp");
			SheelaMusic.audio.Play();
			collider.enabled = false;
			StartCoroutine(TriggerHorn(timeToHornBlow));
			Camera.mainCamera.GetComponent<CameraCode>().leftLimit = 47;
		}
	}
	
	IEnumerator DelayTurn() {
		yield return new WaitForSeconds(1);
		GameObject.FindGameObjectWithTag("Hero").GetComponent<Hero>().CurrentDirection = Hero.Direction.West;
	}

	IEnumerator TriggerHorn (float waitTime) {
		yield return new WaitForSeconds(waitTime);
		gustalach.BroadcastMessage("WakeUp");
	}

}
