/*
 * Relays crystal events: Remove makes the object named Morrigan curse for 1.5 and switches the
 * power strip, while Activate switches it on.
 */
using UnityEngine;

public class Crystal : MonoBehaviour 
{
	public GameObject PowerStrip;
	private GameObject theMorrigan;	
	void Start ()
	{
		theMorrigan = GameObject.Find ("Morrigan");
	}
	
	public void Remove()
	{
		theMorrigan.BroadcastMessage("Curses", 1.5f);
		PowerStrip.BroadcastMessage("Switch");
	}

	public void Activate(){
		PowerStrip.BroadcastMessage("SwitchOn");
	}
}
