/*
 * Plays audioArray through a coroutine that restarts itself: each run waits, plays
 * playOrder[arrayCounter], and schedules the next run after that clip's length plus the interlude.
 * The order is reshuffled after each full pass when shuffle is set. StopList ends the chain at the
 * next wake-up, and StartList restarts it after 1.3 seconds.
 */
using UnityEngine;
using System.Collections;

public class audioPlayList : MonoBehaviour {
	public AudioClip[] audioArray;
	int[] playOrder;
	int arrayCounter;
	public bool playTheList = true;
	public float audioInterlude;
	public bool randomWait;
	public float minAudioInterlude;
	public bool shuffle;
	// Use this for initialization
	void Start () {
		// playOrder holds the play order. When shuffled, each clip plays once per pass.
		playOrder = new int[audioArray.Length];
		for(int i = 0; i < audioArray.Length; i++) {
			playOrder[i] = i;
		}
		if(randomWait) {
			audioInterlude = Random.Range(minAudioInterlude, audioInterlude);
		}
		if(shuffle) {
			RandFuncs.Shuffle(playOrder);
		}
		StartCoroutine("PlayList", audioInterlude);
	}
	public IEnumerator PlayList(float seconds) {
		yield return new WaitForSeconds(seconds);
		if(playTheList) {
			audio.PlayOneShot(audioArray[playOrder[arrayCounter]]);
			if(randomWait) {
				// The upper bound is the current interlude, so each re-roll can only keep it or
				// shorten it toward minAudioInterlude.
				audioInterlude = Random.Range(minAudioInterlude, audioInterlude);
			}
			// Example: a 120-second clip with a 5-second interlude schedules the next play 125
			// seconds later.
			StartCoroutine("PlayList", audioArray[playOrder[arrayCounter]].length + audioInterlude);
			arrayCounter++;
			if(arrayCounter == playOrder.Length) {
				arrayCounter = 0;
				if(shuffle) {
					RandFuncs.Shuffle(playOrder);
				}
			}
		}
	}
	public void StopList() {
		playTheList = false;
	}
	public void StartList() {
		playTheList = true;
		StopCoroutine("PlayList");
		StartCoroutine("PlayList", 1.3f);
	}
}
