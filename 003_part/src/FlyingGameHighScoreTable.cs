/*
 * Shows a high-score table for the flying game. If a high score is pending, OnGUI first asks for a
 * player name and Twitter handle, saves them with the score and level, and reloads the table.
 * After that, a mouse click loads the tutorial level.
 */
using UnityEngine;
using System;

public class FlyingGameHighScoreTable : MonoBehaviour {
	
	BalloonGameHighScore highScore = new BalloonGameHighScore();
	BalloonGameHighScore.HighScoreData highScoreData;
	
	bool nameEntered;
	
	public GUIStyle myStyle;
	public Font myFont;

	string playerName = "Enter Name";
	string twitterHandle = "@twitter";
	
	string buttonText = "Enter";
	string labelText = "Enter Name and Twitter Handle";
	
	float yPos = Screen.height*0.25f;
	
	// Use this for initialization
	void Start () {
		highScore.Initialize();
		highScoreData = BalloonGameHighScore.LoadHighScores("highscores.dat");
		Debug.Log ("score " + BalloonGameHighScore.scoreToCheck);
	}
	
	// Update is called once per frame
	void Update () {
		if (nameEntered && Input.GetMouseButtonDown(0)) {
			Application.LoadLevel("FlyingBirdGameTutorial");	
		}
	}
	
	void OnGUI () {	
	
		if (!nameEntered && BalloonGameHighScore.gotHighScore) {
			GUI.skin.font = myFont;
			GUI.Label(new Rect (Screen.width/3.0f, Screen.height/3.0f, 500, 50), labelText);		
			playerName = GUI.TextField(new Rect (Screen.width/2.25f, Screen.height/2.5f, 200, 50), playerName);
			twitterHandle = GUI.TextField(new Rect (Screen.width/2.25f, Screen.height/2.0f, 200, 50), twitterHandle);
			bool nameIsEntered = GUI.Button(new Rect (Screen.width/2.25f, Screen.height/1.5f, 200, 50), buttonText);
			
			// The button press only counts when both fields differ from their placeholder text and
			// are not empty. Otherwise the label names the field or fields still missing.
			if (playerName != "Enter Name" && playerName != String.Empty && 
				twitterHandle != "@twitter" && twitterHandle != String.Empty) {
				nameEntered = nameIsEntered;
			}
			else if((playerName == "Enter Name" || playerName == String.Empty) && 
					(twitterHandle == "@twitter" || twitterHandle == String.Empty)){
				labelText = "Enter Name and Twitter Handle";
				nameIsEntered = false;
			}
			else if (playerName == "Enter Name" || playerName == String.Empty){
				labelText = "Enter Player Name";
				nameIsEntered = false;
			}
			else if (twitterHandle == "@twitter" || twitterHandle == String.Empty){
				labelText = "Enter Twitter Handle";
				nameIsEntered = false;
				}
			
			
			// Once nameEntered is true, the outer condition fails on later passes, so the save and
			// reload happen only in this pass.
			if (nameEntered) {
				highScore.SaveHighScore(BalloonGameHighScore.scoreToCheck, BalloonGameHighScore.levelToCheck, playerName, twitterHandle);
				highScoreData = BalloonGameHighScore.LoadHighScores("highscores.dat");				
			}
		}
		else {
			// yPos restarts each pass, so row i sits at 25% of the screen height plus 60i pixels.
			// On an 800-pixel screen the rows fall at 200, 260 and 320.
			yPos = Screen.height * 0.25f;
			for (int i = 0; i < highScoreData.Count; i++) {		
				GUI.Label(new Rect(Screen.width/3.5f, yPos, 200, 50), 
				highScoreData.Score[i].ToString(),myStyle);
				GUI.Label(new Rect(Screen.width/2.25f, yPos, 200, 50),
				highScoreData.PlayerName[i], myStyle);
				GUI.Label(new Rect(Screen.width/1.75f, yPos, 200, 50),
				highScoreData.TwitterHandle[i], myStyle);			
				yPos = yPos+60;
			}
		}
	}
}
