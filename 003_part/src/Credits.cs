/*
 * Runs the credits scene: it saves the game as completed, removes the GameManager object, then
 * after a four-second delay scrolls this object upward each frame. A click, a touch or the final
 * credit rising to y 20.5 loads the StartMenu scene.
 */
using UnityEngine;
using System.Collections;

public class Credits : MonoBehaviour 
{
	public float outOfRange;
	public float popBackRange;

	public GameObject finalCredit;

	public float Speed = 3f;

	private bool moving = false;

	void Start () 
	{
		GameCompleted.SaveIsComplete(true);

		StartCoroutine("DelayCredits");
		GameObject GM = GameObject.FindGameObjectWithTag("GameManager");
		if(GM != null)
		{
			DestroyImmediate(GM);
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(moving)
		{
			transform.position += Vector3.up * Time.deltaTime * Speed;
		}

		// LOAD MAIN MENU
		if(Input.GetMouseButtonDown(0))
		{
			Application.LoadLevel("StartMenu");
		}

		if(Input.touchCount > 0)
		{
			Application.LoadLevel("StartMenu");
		}

		if(finalCredit != null)
		{
			if(finalCredit.transform.position.y >= 20.5f)
			{
				Application.LoadLevel("StartMenu");
			}
		}
	}

	IEnumerator DelayCredits()
	{
		yield return new WaitForSeconds(4);
		moving = true;
	}
}
