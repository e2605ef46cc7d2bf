/*
 * Loops forever: waits timeDelay, spawns a droplet as a child at this position, waits splashDelay,
 * then plays the splash animation, so with 1 and 0.5 a drop falls every 1.5 seconds.
 */
using UnityEngine;
using System.Collections;

public class Droplet : MonoBehaviour {

	public GameObject droplet;
	public float timeDelay;
	public float splashDelay;

	public GameObject DripSplash;
	private PackedSprite Splash;
	
	void Awake()
	{
		Splash = DripSplash.GetComponent<PackedSprite>();
	}

	void Start () 
	{
		StartCoroutine("Dripping");
	}
	
	IEnumerator Dripping()
	{
		while(true)
		{
			yield return new WaitForSeconds(timeDelay);
			GameObject drop = Instantiate(droplet, transform.position, Quaternion.identity)as GameObject;
			drop.transform.parent = transform;
			yield return new WaitForSeconds(splashDelay);
			Splash.DoAnim("Splash");
		}
	}
}
