/*
 * Drops cliff pieces one after another, then drops the hero with the piece under them. Init picks
 * that piece, breaks off piece zero, shakes the camera and starts particles. Update sinks the
 * active piece until it reaches y = −20, then moves on to the next one. After the last piece, the
 * hero and the saved piece sink together and the next level loads.
 */
using UnityEngine;

public class wasteland_Firbolag_MountainBreakup : MonoBehaviour {
	public GameObject[] cliffPieces;
	GameObject activePiece;
	int index ;
	public float speed;
	Hero hero;
	bool heroFall;
	Vector3 heroPos;
	GameObject lastPieceToFall;
	
	void Start () {
		hero = GameObject.FindGameObjectWithTag("Hero").GetComponent<Hero>();
		activePiece = null;
		heroFall = false;
		
	}
	
	void Update () 
	{
		if(activePiece != null)
		{
			cliffPieceFall(activePiece);
		}
		
		if(heroFall)
		{
			HeroFall();
		}
	}
	
	public void Init()
	{
		
		heroPos = hero.transform.position;
		// Only pieces from index 3 on are checked; when several span the hero's x, the last one
		// wins.
		for(int i = 3; i < cliffPieces.Length; i++) 
		{
			float bounds = cliffPieces[i].transform.localScale.x/2;
			if(heroPos.x > (cliffPieces[i].transform.position.x - bounds))
			{
				if(heroPos.x < (cliffPieces[i].transform.position.x + bounds))
				{
					lastPieceToFall = cliffPieces[i];
				}
			}
		}
		
		activePiece = cliffPieces[index];
		cliffPieceBreakOff(activePiece);
		Camera.mainCamera.GetComponent<CameraCode>().Shake(20);
		particleSystem.enableEmission = true;
		particleSystem.transform.position = GameObject.FindGameObjectWithTag("Hero").transform.position;
	}
	
	//Reposition Mountain so its resting half on the cliff and half off
	void cliffPieceBreakOff(GameObject piece)
	{
		piece.transform.Translate(Vector3.forward);
	}
	
	void cliffPieceFall(GameObject piece)
	{
		piece.transform.Translate(-Vector3.up *Time.deltaTime * speed);
		particleSystem.transform.position = GameObject.FindGameObjectWithTag("Hero").transform.position;
		if(activePiece.transform.position.y <= -20)
		{
			index ++;
			
			if(index < cliffPieces.Length)
			{
				// When the next piece is the saved one, activePiece stays on the sunken piece. The
				// next frame advances again, so the saved piece is kept for the hero.
				if(cliffPieces[index] != lastPieceToFall)
				{
					activePiece = cliffPieces[index];
					cliffPieceBreakOff(activePiece);
				}
			}
			else
			{
				activePiece = lastPieceToFall;
				Hero.heroIsActive = false;
				heroFall = true;
			}
		}
	}
	
	void HeroFall()
	{
		hero.transform.Translate(-Vector3.up *Time.deltaTime * speed);
		activePiece.transform.Translate(-Vector3.up *Time.deltaTime * speed);
		
		if(hero.transform.position.y <= -20)
		{
			Debug.Log("Load next level");
			Hero.heroIsActive = true;
			Application.LoadLevel("dungeon_entrance");
		}
	}
}
