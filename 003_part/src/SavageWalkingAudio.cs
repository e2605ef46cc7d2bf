/*
 * Plays footstep sounds timed to a walk cycle counted in frames. After StartMoving, each Update
 * advances currentFrame and plays a random SavageSteps clip whenever the counter equals one of the
 * three footfall frames. The counter wraps to 1 at framesInAnimation, and StopMoving pauses
 * counting without resetting it.
 */
using UnityEngine;

public class SavageWalkingAudio : MonoBehaviour {
	
	public AudioClip[] SavageSteps;
	public bool isMoving;
	public  int firstFootfall;
	public int secondFootfall;
	public int thirdFootfall;
	public int framesInAnimation;
	int currentFrame;
	public float audioMax;
	public float audioMin;
	void Start () {
		currentFrame = 1;
	}
	
	// Update is called once per frame
	void Update () {
		if(isMoving) {
			currentFrame++;
			if(currentFrame == firstFootfall) {
				audio.PlayOneShot(SavageSteps[UnityEngine.Random.Range(0, SavageSteps.Length)]);
				// Random volume between 0.4 and 0.6 scaled by the global sfx setting, e.g. 0.5 at
				// sfxVolume 0.8 gives 0.4.
				audio.volume = UnityEngine.Random.Range(0.4f, 0.6f) * Inventory.sfxVolume;
			}
			if(currentFrame == secondFootfall) {
				audio.PlayOneShot(SavageSteps[UnityEngine.Random.Range(0, SavageSteps.Length)]);
				audio.volume = UnityEngine.Random.Range(0.4f, 0.6f) * Inventory.sfxVolume;
			}
			if(currentFrame == thirdFootfall) {
				audio.PlayOneShot(SavageSteps[UnityEngine.Random.Range(0, SavageSteps.Length)]);
				audio.volume = UnityEngine.Random.Range(0.4f, 0.6f) * Inventory.sfxVolume;
			}
			// The reset value is 1 and the next Update increments before testing, so a footfall
			// set to 1 never plays, nor does one above framesInAnimation.
			if(currentFrame == framesInAnimation) {
				currentFrame = 1;
			}
		}
	}
	public void StartMoving() {
		isMoving = true;
	}
	public void StopMoving() {
		isMoving = false;
	}
}
