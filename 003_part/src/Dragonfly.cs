/*
 * After wait seconds, moves this object diagonally up and right at speed in world space, snapping
 * it back to its Awake position whenever its y reaches yPos, so the flight loops.
 */
using UnityEngine;
using System.Collections;

public class Dragonfly : MonoBehaviour
{
	public float yPos;
	public float speed;
	public float wait;
	private Vector3 original;

	private bool fly;

	void Awake()
	{
		original = transform.position;
		StartCoroutine("randomize");
	}
	// Update is called once per frame
	void Update () 
	{
		if(fly)
		{
		transform.Translate((Vector3.right + Vector3.up) * Time.deltaTime * speed, Space.World);
		if(transform.position.y >= yPos)
		{
		transform.position = original;
		}
		}
	}

	IEnumerator randomize()
	{
		yield return new WaitForSeconds(wait);
		fly = true;
	}
}
