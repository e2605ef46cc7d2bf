/*
 * Plays footstep sounds while the character moves, choosing the clip set by ground type.
 * StartMoving and StopMoving gate a per-frame counter that fires steps at two set frames of each
 * loop. Each material change restores the volume ceiling, and after volDipTime the NewMaterial
 * coroutine lets Update lower it to half.
 */
using UnityEngine;
using System.Collections;

public class WalkingAudio : MonoBehaviour {

    public AudioClip[] GrassSteps = null;
    public AudioClip[] StoneSteps = null;
    public AudioClip[] GravelSteps = null;
    public AudioClip[] MetalSteps = null;
    public AudioClip[] WoodSteps = null;
    
    /// <summary>
    /// Indices match the surface values set in Update: 0 grass, 1 stone, 2 gravel, 3 metal, 4 wood.
    /// </summary>
    private AudioClip[][] AudioArrayHolder = new AudioClip[5][];
    
    public enum GroundType {
    	Grass,
    	Stone,
    	Gravel,
    	Metal,
    	Wood
    };

    public bool isMoving;
    public int firstFootfall;
    public int secondFootfall;
    public int framesInAnimation;
    private float currentFrame;

    private int surface;
    public GroundType ground;
    public GroundType previous;
    
    public float audioMax;
    public float audioMin;
    public float volDipTime;
    private float audioMaxStart;
    
    private bool dipVolume;

    void Start () {
    	StartCoroutine("NewMaterial");
    }

	void Awake () {
    	currentFrame = 1;
    	AudioArrayHolder[0] = GrassSteps;
    	AudioArrayHolder[1] = StoneSteps;
    	AudioArrayHolder[2] = GravelSteps;
    	AudioArrayHolder[3] = MetalSteps;
    	AudioArrayHolder[4] = WoodSteps;
    	
    	audioMaxStart = audioMax;
    }


	void Update () {

		// Turns the enum into the index used for AudioArrayHolder.
		switch(ground) {
			case GroundType.Grass:
				surface = 0;	
				break;
			
			case GroundType.Stone:
				surface = 1;	
				break;
			
			case GroundType.Gravel:
				surface = 2;	
				break;
			
			case GroundType.Metal:
				surface = 3;
				break;
				
			case GroundType.Wood:
				surface = 4;
				break;	
		}


		// Caps the random volume range at the sound setting. Once it is capped, the minimum drops
		// to 0 so the range stays low-to-high.
		if(audioMax > Inventory.sfxVolume) {
			audioMax = Inventory.sfxVolume;
			audioMin = 0;
		}
		
		if(isMoving) {
			// Counts Update frames, not animation frames. With firstFootfall 3, secondFootfall 9
			// and framesInAnimation 12, steps sound on frames 3 and 9, and frame 12 resets the
			// counter to 1.
			currentFrame++;
    		if(currentFrame == firstFootfall) {
    			audio.volume = Random.Range(audioMin, audioMax);
    			audio.PlayOneShot(AudioArrayHolder[surface][Random.Range(0, AudioArrayHolder[surface].Length)]);
    		}
    		if(currentFrame == secondFootfall) {
    			audio.volume = Random.Range(audioMin, audioMax);
    		    audio.PlayOneShot(AudioArrayHolder[surface][Random.Range(0, AudioArrayHolder[surface].Length)]);
    		}
    		if(currentFrame == framesInAnimation) {
    			currentFrame = 1;
    		}
        
		}
		if(dipVolume == true) {
			// Lowers the ceiling by 0.01 each frame while it is above half its starting value.
			// From a start of 1, it takes about 50 frames to reach 0.5.
			if(audioMax > audioMaxStart/2 || audioMax == audioMaxStart) {
				audioMax -= .01f;
			}
		}
	}
	
	public void StartMoving() {
		isMoving = true;
	}
	
	public void StopMoving() {
		isMoving = false;
	}
	
	public void ChangeMaterial(GroundType material) {
		Debug.Log("changingMaterialT0" + material);
		// Remembers the old ground so that RevertMaterial can return to it; only this method
		// records previous.
		previous = ground;
		ground = material;
		StartCoroutine("NewMaterial");
	}
	
	public void RevertMaterial() {
		ground = previous;
		StartCoroutine("NewMaterial");
	}
	
	public void ChangeToWood() {
		ground = GroundType.Wood;
		StartCoroutine("NewMaterial");
	}
	
	public void ChangeToStone() {
		ground = GroundType.Stone;	
		StartCoroutine("NewMaterial");
	}
	
	public void ChangeToMetal() {
		ground = GroundType.Metal;	
		StartCoroutine("NewMaterial");	
	}
	
	
	IEnumerator NewMaterial() {
		audioMax = audioMaxStart;
		
		dipVolume = false;
		
		yield return new WaitForSeconds (volDipTime);
		
		dipVolume = true;

	}
	
}
