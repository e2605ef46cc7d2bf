/*
 * Caches this object's PackedSprite and plays its Blood animation on AnimateBlood.
 */
using UnityEngine;

public class SacrificeChamber_BloodGrove : MonoBehaviour {
	
	private PackedSprite blood;
	
	// Use this for initialization
	void Awake () 
	{
		blood = GetComponent<PackedSprite>();
	}
	
	public void AnimateBlood()
	{
		blood.DoAnim("Blood");
	}
}
