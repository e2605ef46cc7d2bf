/*
 * A game-over screen for the balloon game. Start finds the object tagged BalloonGameManager and
 * calls its GameOver, OnGUI shows that manager's score, and holding Space loads scene index 1 and
 * zeroes the score.
 */
using UnityEngine;

public class GameOver : MonoBehaviour 
{
	GameObject GameManager;
	BalloonGameManager GMScript;
	
	// Use this for initialization
	void Start () 
	{
		GameManager = GameObject.FindGameObjectWithTag("BalloonGameManager");
		GMScript = GameManager.GetComponent<BalloonGameManager>();
		GMScript.GameOver();
	}
	

	void OnGUI()
	{
		int score = GMScript.SCORE;
		string text = "Game Over. Score : " + score;
		GUI.Label(new Rect(50,50, 200,30), text);
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(Input.GetKey(KeyCode.Space))
		{
			Application.LoadLevel(1);
			
			if(GMScript != null)
			{
				GMScript.SCORE = 0;
			}
		}
	}
}
