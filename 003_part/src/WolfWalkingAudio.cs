/*
 * Plays wolf footsteps timed to a walk cycle counted in frames. While Moving(true) is in effect,
 * each Update advances currentFrame and plays a random WolfSteps clip at any of the four footfall
 * frames, with a random 0.4 to 0.6 volume. The counter wraps to 1 at framesInAnimation.
 */
using UnityEngine;

public class WolfWalkingAudio : MonoBehaviour {
	
	public AudioClip[] WolfSteps;
	public bool isMoving;
	public int firstFootfall;
	public int secondFootfall;
	public int thirdFootfall;
	public int fourthFootfall;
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
				audio.PlayOneShot(WolfSteps[UnityEngine.Random.Range(0, WolfSteps.Length - 1)]);
				audio.volume = UnityEngine.Random.Range(0.4f, 0.6f);
			}
			if(currentFrame == secondFootfall) {
				audio.PlayOneShot(WolfSteps[UnityEngine.Random.Range(0, WolfSteps.Length - 1)]);
				audio.volume = UnityEngine.Random.Range(0.4f, 0.6f);
			}
			if(currentFrame == thirdFootfall) {
				audio.PlayOneShot(WolfSteps[UnityEngine.Random.Range(0, WolfSteps.Length - 1)]);
				audio.volume = UnityEngine.Random.Range(0.4f, 0.6f);
			}
			if(currentFrame == fourthFootfall) {
				audio.PlayOneShot(WolfSteps[UnityEngine.Random.Range(0, WolfSteps.Length - 1)]);
				audio.volume = UnityEngine.Random.Range(0.4f, 0.6f);
			}
			if(currentFrame == framesInAnimation) {
				// The next Update increments before testing, so a footfall set to 1 never plays,
				// nor does one above framesInAnimation.
				currentFrame = 1;
			}
		}
	}
	/// <summary>
	/// Receiver for the Moving message that Wolf.DoIdle broadcasts with false.
	/// </summary>
	public void Moving(bool move) {
		isMoving = move;
	}
}
