using UnityEngine;

public class audioShuffler : MonoBehaviour {

	public AudioClip[] audioArray;
	int[] playOrder;
	int arrayCounter;
	
	// Use this for initialization
	void Start () {
		// playOrder holds a shuffled play order over audioArray.
		playOrder = new int[audioArray.Length];
		for(int i = 0; i < audioArray.Length; i++) {
			playOrder[i] = i;
		}
		RandFuncs.Shuffle(playOrder);
	}
	//always call only on clips with one song
	public void PlayNext() {
		// The order is reshuffled after each full pass, so no clip repeats within a pass.
		audio.PlayOneShot(audioArray[playOrder[arrayCounter]]);
		arrayCounter++;
		if(arrayCounter == playOrder.Length) {
			arrayCounter = 0;
			RandFuncs.Shuffle(playOrder);
		}
	}
}
