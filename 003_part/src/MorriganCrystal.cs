/*
 * Crystal cover sprite: Open, which the laser sends, plays the first animation and a sound and
 * turns on the first SphereCollider found in Crystal or its children; Activate plays "Close" with
 * the same sound.
 */
using UnityEngine;

public class MorriganCrystal : MonoBehaviour
{
	PackedSprite ps;
	public GameObject Crystal;
	public AudioClip OpenSound;
	
	void Start()
	{
		ps = GetComponent<PackedSprite>();
		if (Crystal != null)
		{
		}
	}
	
	void Open()
	{
		ps.PlayAnim(0);
		audio.PlayOneShot(OpenSound);
		
		if (Crystal != null)
		{
			Crystal.GetComponentInChildren<SphereCollider>().enabled = true;
		}
	}
	
	public void Activate()
	{
		ps.PlayAnim("Close");
		audio.PlayOneShot(OpenSound);
		
		if (Crystal != null)
		{
		}
	}
}
