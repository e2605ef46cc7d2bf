using UnityEngine;

/// <summary>
/// Runs the balloon round: 100 points a second once the intro hand is removed, ending the scene at
/// 8000.
/// </summary>
public class BalloonGameManager : MonoBehaviour {
	public int SCORE;
	public GameObject mist;
	public GameObject mist2;
	public float Gravity = -0.1f;
	public int difficulty;
	public GameObject[] obsticals;
	public GUIStyle myStyle;
	public GameObject hand;
	public GameObject screen;
	public GameObject touchGlow;
	private bool handRemoved;
	void Awake ()
	{
		if (obsticals == null)
		{
			Debug.Log("Set obsticals in Balloon Game Manager");
		}
		Physics.gravity = new Vector3(0, Gravity, 0);
	}
	
	// Update is called once per frame
	void Update () {
		// mist2 is only checked through mist, so both must be assigned together.
		if (SCORE >= 6000 && (mist != null)) {
			mist.BroadcastMessage("fadeMist");
			mist2.BroadcastMessage("fadeMist");
		}
		if (SCORE >= 8000) {
			ObjectiveReader.SetObjective(15);
			GameOver();
			Application.LoadLevel("FlyingBirdGameEND");
		}
	}
	
	void Start ()
	{
		SCORE = 0;
		difficulty = 0; 
		// The intro hand stays up for 13 seconds unless RemoveHand is called earlier.
		Invoke("RemoveHand", 13f);
	}
	
	public void RemoveHand()
	{
		Debug.Log("Removing hand");
		// Cancelling the pending call lets an early RemoveHand run only once from the timer, and a
		// call after the hand is gone starts no second set of timers.
		CancelInvoke("RemoveHand");
		if (handRemoved)
		{
			return;
		}
		handRemoved = true;
		DestroyImmediate(hand);
		DestroyImmediate(touchGlow);
		DestroyImmediate(screen);
		InvokeRepeating("IncreaseScore", 0f, 1f);
		// Every 6 seconds one more obstacle set is enabled; index 0 is skipped, so obsticals needs
		// at least 7 entries.
		InvokeRepeating("IncreaseDifficulty", 0f, 6f);
	}
	
	void IncreaseScore()
	{
		SCORE += 100;
	}
	
	void IncreaseDifficulty()
	{
		if (difficulty < 6)
		{
			difficulty ++;
			obsticals[difficulty].BroadcastMessage("InGame", true);
		}
	}
	
	public void GameOver()
	{
		CancelInvoke("IncreaseScore");
		CancelInvoke("IncreaseDifficulty");
		BalloonGameHighScore highScore = new BalloonGameHighScore();
		highScore.Initialize();
		highScore.CheckHighScore(SCORE, difficulty);
	}
	
}
