/*
 * Moves this droplet down in its own space at dropletSpeed units per second and destroys it
 * killDelay seconds after Start.
 */
using UnityEngine;
using System.Collections;

public class DropletDrop : MonoBehaviour {

	public float dropletSpeed;
	public float killDelay;

	void Start () 
	{
		StartCoroutine("KillMe");
	}
	
	// Update is called once per frame
	void Update () 
	{
		float translation = dropletSpeed * Time.deltaTime;
		transform.Translate(Vector3.down * translation);
	}

	IEnumerator KillMe()
	{
		yield return new WaitForSeconds(killDelay);
		Destroy(gameObject);
	}
}
