/*
 * Handles the crystal's animation side. Die ends Morrigan's laser, makes her curse, plays
 * animation 0, switches the power strip, hides her shield and enables her collider. stopDoingStuff
 * hides the parent only when it is named Crystal.
 */
using UnityEngine;

public class CrystalAnim : MonoBehaviour 
{
	private PackedSprite ps;

	public GameObject PowerStrip;
	public GameObject crystal;
	public GameObject theMorrigan;
	public GameObject convoTree;

	//the crystal game object that has collider and stuff
	public void crystalActivate(){
		crystal.SetActive(true);
	}

	void Start()
	{
		ps = GetComponent<PackedSprite>();
	}
	
	void Die ()
	{
		theMorrigan.BroadcastMessage("LaserDone");
		theMorrigan.BroadcastMessage("Curses", 1.5f);
		ps.PlayAnim(0);
		PowerStrip.BroadcastMessage("Switch");
		theMorrigan.GetComponent<MorriganAttack>().Shield.SetActive(false);
		theMorrigan.GetComponent<MorriganAttack>().MyCollider.enabled = true;
	}
	
	void stopDoingStuff()
	{
		if(transform.parent.name == "Crystal")
		{
			transform.parent.gameObject.SetActive(false);
		}
	}
}
