/*
 * A gate that slides vertically between a closed and an opened position 6 units apart. Start
 * derives the missing endpoint from the current position according to the initial state. Update
 * keeps calling OpenGate or CloseGate while the state is Opening or Closing, and SetState, reached
 * by broadcast from GateOpen and GateClose, starts a move. The collider blocks while the gate is
 * closed or opening and is turned off once it is fully open.
 */
using UnityEngine;

public class Gate : MonoBehaviour 
{
	public float speed;
	
	PackedSprite packedSprite;
	public Vector3 closedPos;
	public Vector3 openedPos;
	public enum GateState {Closed, Opened, Opening, Closing};
	public GateState gateState = GateState.Closed;
	float gateDiff = 6; //This is used to determine how far apart the closed and opened positions are
	
	public Collider gateCollider;
	public AudioClip gateSound;
	/// <summary>
	/// Makes each move play the sound once; it is set again when a move finishes.
	/// </summary>
	bool playSound = true;
	
	// Use this for initialization
	void Start () 
	{
		// A Closed or Opening gate starts at its closed position, so at y = 2 openedPos is y = 8.
		// An Opened or Closing gate starts open, so at y = 8 closedPos is y = 2.
		switch(gateState)
		{
		case GateState.Closed:
	    	gateCollider.enabled = true;
			closedPos = transform.position;
			openedPos = new Vector3(transform.position.x, transform.position.y+gateDiff, transform.position.z);
			break;
			
		case GateState.Opened:
			gateCollider.enabled = false;
			openedPos = transform.position;
			closedPos = new Vector3(transform.position.x, transform.position.y-gateDiff, transform.position.z);
			break;
			
		case GateState.Closing:
			gateCollider.enabled = false;
			openedPos = transform.position;
			closedPos = new Vector3(transform.position.x, transform.position.y-gateDiff, transform.position.z);
			break;
			
		case GateState.Opening:
			gateCollider.enabled = true;
			closedPos = transform.position;
			openedPos = new Vector3(transform.position.x, transform.position.y+gateDiff, transform.position.z);
			break;
			
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		switch(gateState)
		{
		case GateState.Closed:
			break;
			
		case GateState.Opened:
			break;
			
		case GateState.Closing:
			CloseGate();
			break;
			
		case GateState.Opening:
			OpenGate();
			break;
		}
	}
	
	public void OpenGate()
	{
		if(playSound == true)
		{
			audio.PlayOneShot(gateSound);
			playSound = false;
		}
		
		if(gateState != GateState.Opening)
		{
			gateState = GateState.Opening;
		}
		
		// Keeps moving until y passes openedPos, so the gate can end up to one frame's step beyond
		// it.
		if(transform.position.y <= openedPos.y)
		{
			transform.Translate(Vector3.up * speed * Time.deltaTime);
		}
		else
		{
			gateCollider.enabled = false;
			gateState = GateState.Opened;
			playSound = true;
		}
	}
	
	public void CloseGate()
	{
		if(playSound == true)
		{
			audio.PlayOneShot(gateSound);
			playSound = false;
		}
		
		// The same overshoot rule applies downward against closedPos.
		if(transform.position.y >= closedPos.y)
		{
			transform.Translate(-Vector3.up * speed * Time.deltaTime);
		}
		else
		{
			
			gateCollider.enabled = true;
			gateState = GateState.Closed;
			playSound = true;
		}
	}
	
	
	public void SetState(GateState state)
	{ 
		gateState = state;
	}
}
