using UnityEngine;

public class audioShuffler : MonoBehaviour {

	public AudioClip[] audioArray;
	int[] theInt;
	int arrayCounter;
	
	// Use this for initialization
	void Start () {
		// theInt holds a shuffled play order over audioArray.
		theInt = new int[audioArray.Length];
		for(int i = 0; i < audioArray.Length; i++) {
			theInt[i] = i;
		}
		RandFuncs.Shuffle(theInt);
	}
	//always call only on clips with one song
	public void PlayNext() {
		// The order is reshuffled after each full pass, so no clip repeats within a pass.
		audio.PlayOneShot(audioArray[theInt[arrayCounter]]);
		arrayCounter++;
		if(arrayCounter == theInt.Length) {
			arrayCounter = 0;
			RandFuncs.Shuffle(theInt);
		}
	}
}
