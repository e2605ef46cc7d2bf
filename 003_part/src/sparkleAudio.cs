/*
 * Plays the sparkle clips one at a time in shuffled order. The order is reshuffled after each full
 * pass, so no clip repeats within a pass.
 */
using UnityEngine;
using System.Collections;

public class sparkleAudio : MonoBehaviour {

	public AudioClip[] sparkles;
	int[] sparkleOrder;
	int arrayCounter;
	// Use this for initialization
	void Start () {
		sparkleOrder = new int[sparkles.Length];
		for(int i = 0; i < sparkles.Length; i++){
			sparkleOrder[i] = i;
		}
		RandFuncs.Shuffle(sparkleOrder);
		// Each wait equals the length of the clip about to play, so the first sound comes after
		// one clip's length of silence.
		StartCoroutine("Sparkles", sparkles[sparkleOrder[arrayCounter]].length);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public IEnumerator Sparkles(float seconds){
		
		yield return new WaitForSeconds(seconds);
		audio.PlayOneShot(sparkles[sparkleOrder[arrayCounter]]);
		arrayCounter++;
		if(arrayCounter == sparkleOrder.Length){
			arrayCounter = 0;
			RandFuncs.Shuffle(sparkleOrder);
		}
		StartCoroutine("Sparkles", sparkles[sparkleOrder[arrayCounter]].length);
		
	}
}
