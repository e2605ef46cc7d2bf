/*
 * Switches on a set of pillars when activated. Awake caches the PackedSprite of four assigned
 * pillar objects. Activate plays the Activated animation on them, enables the collider of every
 * object in the pillars array and plays this object's sound. TakeDamage only disables this
 * component.
 */
using UnityEngine;

public class KeyholeRock : MonoBehaviour {
 
	 public GameObject[] pillars;
	
	PackedSprite pillar1PS;
	PackedSprite pillar2PS;
	PackedSprite pillar3PS;
	PackedSprite pillar4PS;
	
	public GameObject pillar1GO;
	public GameObject pillar2GO;
	public GameObject pillar3GO;
	public GameObject pillar4GO;
	
	void Awake()
	{
		pillar1PS = pillar1GO.GetComponent<PackedSprite>();
		pillar2PS = pillar2GO.GetComponent<PackedSprite>();
		pillar3PS = pillar3GO.GetComponent<PackedSprite>();
		pillar4PS = pillar4GO.GetComponent<PackedSprite>();
	}	
	
	void Start () {
		
		// Only a missing array is reported; an empty array passes and then activates nothing.
		if (pillars == null)
			Debug.Log("Pillars not set in Editor");
	}
	
	// Update is called once per frame 
	void Update () 
	{
		
	}
	
	public void TakeDamage()
	{
		this.enabled = false;
	}

	public void Activate()
		{
			ActivatePillars();
			audio.Play();
		}
		
	public void ActivatePillars()
	{
		// The four animations are requested again on every pass, once per entry in pillars.
		foreach (GameObject go in pillars)
		{
			pillar1PS.DoAnim("Activated");
			pillar2PS.DoAnim("Activated");
			pillar3PS.DoAnim("Activated");
			pillar4PS.DoAnim("Activated");
			go.collider.enabled = true;
		}
	}
	
}
