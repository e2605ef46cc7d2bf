/*
 * The first time the hero enters, starts the gate's audio, plays its "Open" animation in reverse,
 * turns on the gate collider and destroys this trigger, so the sequence happens once.
 */
using System.Collections.Generic;
using UnityEngine;

public class OldGateClose : MonoBehaviour
{
	public GameObject Gate;
	
	void OnTriggerEnter( Collider other )
	{
		if ( other.tag == "Hero" )
		{	
			Gate.audio.Play();
			
			Gate.transform.GetComponent<PackedSprite>().PlayAnimInReverse( "Open" );
			Gate.collider.enabled = true;

			Destroy( gameObject );
		}
	}
	
	System.Collections.IEnumerator destroyDelay()
	{
		yield return new WaitForSeconds(0.2f);
		Destroy(gameObject);
	}
}
