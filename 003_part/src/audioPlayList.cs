using UnityEngine;
using System.Collections;

public class audioPlayList : MonoBehaviour {
	public AudioClip[] audioArray;
	int[] theInt;
	int arrayCounter;
	public bool playTheList = true;
	public float audioInterlude;
	public bool randomWait;
	public float minAudioInterlude;
	public bool shuffle;
	// Use this for initialization
	void Start () {
		// theInt holds the play order. When shuffled, each clip plays once per pass.
		theInt = new int[audioArray.Length];
		for(int i = 0; i < audioArray.Length; i++) {
			theInt[i] = i;
		}
		if(randomWait) {
			// The upper bound is the previous interlude, so with randomWait the interlude can only
			// shrink toward minAudioInterlude.
			audioInterlude = Random.Range(minAudioInterlude, audioInterlude);
		}
		if(shuffle) {
			RandFuncs.Shuffle(theInt);
		}
		StartCoroutine("PlayList", audioInterlude);
	}
	public IEnumerator PlayList(float seconds) {
		yield return new WaitForSeconds(seconds);
		// When the list is stopped the chain of coroutines ends. StartList begins a new chain
		// after 1.3 seconds.
		if(playTheList) {
			audio.PlayOneShot(audioArray[theInt[arrayCounter]]);
			if(randomWait) {
				audioInterlude = Random.Range(minAudioInterlude, audioInterlude);
			}
			// The next call is scheduled after the clip length plus the interlude, and it is
			// started before arrayCounter advances.
			StartCoroutine("PlayList", audioArray[theInt[arrayCounter]].length + audioInterlude);
			arrayCounter++;
			if(arrayCounter == theInt.Length) {
				arrayCounter = 0;
				if(shuffle) {
					RandFuncs.Shuffle(theInt);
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
