/*
 * When the hero enters this trigger, plays the DigDown clip on SheelaNG's PackedSprite and
 * destroys that object one second later.
 */
using UnityEngine;
using System.Collections;

public class SheelaTriggerCave : MonoBehaviour {
	private PackedSprite sheelaPS;
	public GameObject SheelaNG;
	
	void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Hero")
		{
			// Once destroyed, SheelaNG compares equal to null, so later entries do nothing.
			if (SheelaNG != null)
			{
				sheelaPS = SheelaNG.GetComponent<PackedSprite>();
				StartCoroutine("DestroyDelay");
				sheelaPS.DoAnim("DigDown");
			}
		}
	}
	IEnumerator DestroyDelay()
	{
		yield return new WaitForSeconds(1);
		
		Destroy(SheelaNG.gameObject);
	}
}
