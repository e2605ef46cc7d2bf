/*
 * Runs a short hurt flash: fadeInHurt starts a coroutine that toggles fade flags, Update applies
 * them to the material alpha, and the crack renderers are shown and then hidden.
 */
using UnityEngine;
using System.Collections;

public class FirBolgHurt : MonoBehaviour
{
	bool fadeIn;
	bool fadeOut;
	public GameObject[] CrackGroup;
	
	void Update()
	{
		if(fadeIn)
		{
			Color tempColor = renderer.material.color;
			// Dividing by 0.1 changes alpha by a full 1.0 in 0.1 seconds.
			tempColor.a += Time.deltaTime/.1f;
			renderer.material.color = tempColor;
		}
		
		if(fadeOut)
		{
			Color tempColor = renderer.material.color;
			tempColor.a -= Time.deltaTime/.1f;
			renderer.material.color = tempColor;
		}
		
	}
	
	public void fadeInHurt()
	{
		StartCoroutine("FadeHurtDelay");
	}
	
	IEnumerator FadeHurtDelay()
	{
		fadeIn = true;
		
		yield return new WaitForSeconds(0.1f);
		// The cracks appear at the peak of the flash and are hidden 0.3 s later, after the fade
		// out and a 0.2 s pause.
		foreach(GameObject go in CrackGroup)
		{
			go.renderer.enabled = true;	
		}
		
		fadeIn = false;
		
		fadeOut = true;
		
		yield return new WaitForSeconds(0.1f);
		
		fadeOut = false;
		
		yield return new WaitForSeconds(.2f);
		foreach(GameObject go in CrackGroup)
		{
			go.renderer.enabled = false;	
		}
	}
	
	
}
