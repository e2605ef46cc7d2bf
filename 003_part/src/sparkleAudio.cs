using UnityEngine;
using System.Collections;

public class sparkleAudio : MonoBehaviour {

	public AudioClip[] sparkles;
	int[] intArray;
	int arrayCounter;
	// Use this for initialization
	void Start () {
		// A shuffled index order plays each clip once per round. An empty sparkles array throws at
		// the first lookup.
		intArray = new int[sparkles.Length];
		for(int i = 0; i < sparkles.Length; i++){
			intArray[i] = i;
		}
		RandFuncs.Shuffle(intArray);
		// Each wait equals the next clip's own length before it plays.
		StartCoroutine("Sparkles", sparkles[intArray[arrayCounter]].length);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public IEnumerator Sparkles(float seconds){
		
		yield return new WaitForSeconds(seconds);
		audio.PlayOneShot(sparkles[intArray[arrayCounter]]);
		arrayCounter++;
		if(arrayCounter == intArray.Length){
			arrayCounter = 0;
			// A reshuffle can put the clip that just played first, so it may repeat back to back.
			RandFuncs.Shuffle(intArray);
		}
		StartCoroutine("Sparkles", sparkles[intArray[arrayCounter]].length);
		
	}
}
