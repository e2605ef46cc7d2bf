/*
 * Keeps the hero and target switched off and plays a random hammer sound on one frame of each
 * cycle. Any fire, touch or joystick button input switches them back on and removes this object.
 */
using UnityEngine;

public class Hammer : MonoBehaviour {
	
	
	public GameObject Hero;
	public GameObject target;
	
	public AudioClip[] hammerSounds;
	private int hammerCounter = 1;
	public int HammerFrame;
	private bool hammerTime = true;
	
	void Awake () {
		if (Hero == null) {
			Hero = GameObject.Find("Hero");
		}

		if (target == null)
		{
			target = GameObject.FindGameObjectWithTag("theTarget");
		}
		
		
		Hero.SetActiveRecursively(false);
		target.SetActiveRecursively(false);

	}
	
	void Update() {
				
		if(Input.GetButtonDown("Fire1") || Input.touchCount > 0 || Input.GetKeyDown(KeyCode.Joystick1Button0))
		{
			target.SetActiveRecursively(true);
			Hero.SetActiveRecursively(true);
			
			Destroy(this.gameObject);
			hammerTime = false;
		}
		
		if(hammerTime) {
		
			// The counter runs from 1 to 46, one step per frame. With HammerFrame at 10, the sound
			// plays on frame 10 of each 46-frame cycle.
			if(hammerCounter > 46) {
				hammerCounter = 1;
			}
		
			hammerSoundPlay();
		}

	}
	
	
	void hammerSoundPlay() {
		if (hammerCounter == HammerFrame) {
			audio.PlayOneShot(hammerSounds[Random.Range(0, hammerSounds.Length)]);
		}
		
		hammerCounter++;
	}
}
