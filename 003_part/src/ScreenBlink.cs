/*
 * Blinks the object's renderer on and off forever; each on phase and the off phase after it share
 * one random length between 0.05 and 0.15 seconds.
 */
using UnityEngine;
using System.Collections;

public class ScreenBlink : MonoBehaviour {

	// Use this for initialization
	void Start () {
	    StartCoroutine("Blink");
	}
	
	 IEnumerator Blink () 
     {
         while(true)
         {
            renderer.enabled = true;
            float randomWait = Random.Range(0.05F, 0.15F);
            yield return new WaitForSeconds(randomWait);
            
            renderer.enabled = false;
            yield return new WaitForSeconds(randomWait);
         }
     }
}
