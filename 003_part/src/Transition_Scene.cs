/*
 * Moves this object toward Destination and, once within 2 units, loads LevelToLoad if LoadOnArive
 * is set. Meanwhile it draws a full-screen black overlay whose alpha fades down.
 */
using UnityEngine;
using System.Collections;

public class Transition_Scene : MonoBehaviour {
	public Transform Destination;
	public float Speed = 2;	
	public bool LoadOnArive;
	public string LevelToLoad;  

	public float fadeInTime;
	public float fadeOutTime;
	public float alphaFadeValue = 1.0f; //fade value for the screen
	bool fadingOut;
	
	public Texture blackTexture; 

	void Update () {
		fadeIn();
		fadeOut();
		Move();
	}
	void Move(){
		if(Vector3.Distance(Destination.position, transform.position) > 2)
	transform.Translate((Destination.position - transform.position).normalized * Speed * Time.deltaTime);
		 else if(LoadOnArive)
			Application.LoadLevel(LevelToLoad);
	}
	void OnGUI()
	{
		GUI.color = new Color(0,0,0,alphaFadeValue);
		GUI.DrawTexture(new Rect(0,0,Screen.width, Screen.height), blackTexture);
	} // end OnGUI ()
	/// <summary>
	/// With fadeInTime 2, alpha drops by deltaTime/2 each frame and reaches 0 after two seconds.
	/// </summary>
	void fadeIn()
	{
	//Fade-In the screen as soon as scene is loaded	
		if(!fadingOut)
		alphaFadeValue = Mathf.Clamp01(alphaFadeValue - Time.deltaTime / fadeInTime); 
	}
	void fadeOut()
	{
		// A new FadedOut coroutine starts every frame, so after nine seconds one finishes each
		// frame and raises alpha by one frame's step.
		StartCoroutine("FadedOut");
	}	
	IEnumerator FadedOut()
	{
		
		yield return new WaitForSeconds(9);
		fadingOut = true;
		alphaFadeValue = Mathf.Clamp01(alphaFadeValue + Time.deltaTime / fadeOutTime);
		
	}
}
