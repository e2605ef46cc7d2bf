/*
 * Turns the linked glyph's collider on while a Hero-tagged object is inside this trigger and off
 * when it leaves.
 */
using UnityEngine;

public class GlyphTrigger : MonoBehaviour 
{
	public GameObject glyphToTrigger;
	
	void OnTriggerEnter(Collider other)
    {	
		if(other.tag == "Hero")
		{
			glyphToTrigger.collider.enabled = true;
		}
    }
	
	void OnTriggerExit(Collider other)
    {
		if(other.tag == "Hero")
		{
        	glyphToTrigger.collider.enabled = false;
		}
    }
}
