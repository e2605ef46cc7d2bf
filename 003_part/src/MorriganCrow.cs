/*
 * A falling crow that stays idle until another object sends it "Enable". Start records its
 * starting pose and disables the component so Update does nothing. Once enabled it moves along its
 * own down axis at Speed and plays its sound once per flight. It returns to the start and disables
 * itself below y -30 or on touching Debris; touching the hero deals Damage without stopping the
 * flight.
 */
using UnityEngine;

public class MorriganCrow : MonoBehaviour 
{
	private Vector3 startPos;
	private Quaternion startRot;
	public bool CrowEnabled;
	public int Damage = 1;
	public float Speed = 1.0f;
	
	public AudioClip crowSound;
	
	private bool flightSound = true;
	
	
	// Use this for initialization
	void Start () 
	{
		startPos = transform.position;
		startRot = transform.rotation;
		
		enabled = false;
	}
	
	void Enable()
	{
		enabled = true;
	}
	
	public void Disable()
	{
		enabled = false;
		
		transform.position = startPos;
		transform.rotation = startRot;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (enabled)
		{
			// Translate works in local space, so the crow's rotation sets its flight direction.
			transform.Translate(Vector3.down * Speed * Time.deltaTime);
			if (flightSound)
			{
			audio.PlayOneShot(crowSound);
			flightSound = false;
			}
			
			if ( transform.position.y < -30 )
			{
				Reset();
			}
		}
	}
	
	void OnTriggerEnter ( Collider other )
	{
		if ( other.tag == "Hero" )
		{
			other.BroadcastMessage( "TakeDamage", Damage );
		}

		else if ( other.tag == "Debris" )
		{
			Reset();
		}
	}
	
	void Reset()
	{
		transform.position = startPos;
		transform.rotation = startRot;
		// Re-arms the flight sound for the next release.
		flightSound = true;
		enabled = false;
	}
}
