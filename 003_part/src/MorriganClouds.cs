/*
 * Scrolls a cloud sprite sideways at Speed units per second and jumps it back to x = popBackRange
 * when it passes outOfRange; moveRight picks the direction, so outOfRange must lie on the side it
 * travels toward. In scenes whose name starts with "dungeon_morrigan" it also plays the "Clouds"
 * sprite animation now and then and, if lightlayer is set, flickers that layer. Awake caches the
 * sprite before Start's coroutines use it.
 */
using UnityEngine;
using System.Collections;

public class MorriganClouds : MonoBehaviour 
{
	private PackedSprite CloudAnim;
	public float Speed = 3.0f;
	public float outOfRange;
	public float popBackRange;
	public GameObject lightlayer;
	public bool moveRight;
	
	void Start()
	{
		if (Application.loadedLevelName.StartsWith("dungeon_morrigan")){StartCoroutine("CloudSpark");}
		if (Application.loadedLevelName.StartsWith("dungeon_morrigan") && lightlayer != null){StartCoroutine("LightFlicker");}
	}
	
	void Awake()
	{
		CloudAnim = GetComponent<PackedSprite>();
	}
	
	void Update()
	{
		if (!moveRight)
		{
			transform.position += (Vector3.left * Time.deltaTime * Speed);
			
			// Example: with outOfRange -20 and popBackRange 20, a leftward cloud at x -20.1 jumps
			// to x 20 and keeps its y and z.
			if ( transform.position.x < outOfRange )
			{
				Reset();
			}
		}
		if (moveRight)
		{
			transform.position += (Vector3.right * Time.deltaTime * Speed);
			
			if ( transform.position.x > outOfRange )
			{
				Reset();
			}
		}
	}
	
	void Reset()
	{
		transform.position = new Vector3(popBackRange, transform.position.y, transform.position.z );
	}
	
	IEnumerator CloudSpark()
	{
		while (true)
		{
			// Waits a random 3 to 5 seconds between sparks, forever.
			yield return new WaitForSeconds(Random.Range(3f,5f));
			CloudAnim.PlayAnim("Clouds");
		}
	}
	
	IEnumerator LightFlicker()
	{
		while (true)
		{
			// After a random 2 to 6 s, the layer goes off, on, off, on at 0.2 s steps and ends
			// visible.
			yield return new WaitForSeconds(Random.Range(2f,6f));
			lightlayer.GetComponent<MeshRenderer>().enabled = false;
			yield return new WaitForSeconds(0.2f);
			lightlayer.GetComponent<MeshRenderer>().enabled = true;
			yield return new WaitForSeconds(0.2f);
			lightlayer.GetComponent<MeshRenderer>().enabled = false;
			yield return new WaitForSeconds(0.2f);
			lightlayer.GetComponent<MeshRenderer>().enabled = true;
			
		}
	}
}
