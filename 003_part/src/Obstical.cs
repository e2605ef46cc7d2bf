/*
 * Obstacle that moves left at Speed while inGame is set and the game is not paused. Past x -15 it
 * respawns at x 12 with a random y between -3 and 7, turns its renderer and collider back on and
 * restarts the spark loop. InGame toggles movement from outside. CloudSpark plays "Clouds" every 1
 * to 3 seconds while alive, which Awake sets.
 */
using UnityEngine;
using System.Collections;

public class Obstical : MonoBehaviour 
{
	private PackedSprite CloudAnim;
	public float Speed = 3.0f;
	private bool alive;
	public bool inGame;
	
	
	public void InGame( bool isInGame )
	{
		inGame = isInGame;
	}
	
	void Start()
	{
		StartCoroutine("CloudSpark");
	}
	
	void Awake()
	{
		CloudAnim = GetComponent<PackedSprite>();
		alive = true;
	}
	
	void Update()
	{
		if ( inGame && !IsPaused.isPaused )
		{
			transform.position += (Vector3.left * Time.deltaTime * Speed);
			
			if ( transform.position.x < -15 )
			{
				Reset();
			}
		}
	}
	
	void Reset()
	{
		transform.position = new Vector3(12, Random.Range( -3f, 7f ), 0 );

		// Turned back on in case they were switched off while the obstacle was on screen.
		renderer.enabled = true;
		collider.enabled = true;

		// Each reset restarts the one spark loop.
		StopCoroutine("CloudSpark");
		StartCoroutine("CloudSpark");
	}
	
	IEnumerator CloudSpark()
	{
		while (alive)
		{
			yield return new WaitForSeconds(Random.Range(1f,3f));
			CloudAnim.PlayAnim("Clouds");
		}
	}
}
