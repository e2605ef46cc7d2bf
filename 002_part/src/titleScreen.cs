/*
 * Runs the title screen. A coroutine plays the attached audio and fades the background in over two
 * seconds. After a four-second pause it fades the logo in over five seconds, then shows Start and
 * Tutorial buttons. A mouse release skips ahead: both images become fully opaque and the buttons
 * appear. Update also moves the background image down one pixel per frame.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class titleScreen : MonoBehaviour {
	public Texture2D logo;
	public Texture2D titleScreenImage;

	public AudioClip titleSound;
	public AudioClip startScreenSound;

	public GUIStyle buttonStyle;

	private Color textureAlpha;
	private float fade = 1;
	private float logoFade = 1;

	private bool showLogo;

	private int screenWidth = Screen.width;
	private int screenHeight = Screen.height;

	public int bgImageX;
	public int bgImageY;
	public int bgImageWidth = 1024;
	public int bgImageHeight = 1556;

	private Rect imageRect;
	public Rect button1Rect = new Rect(192, 574, 100, 60);
	public Rect button2Rect = new Rect(690, 574, 100, 60);
 
	/// <summary>
	/// Subtracting 274 from half the screen width centres the 549-pixel-wide logo.
	/// </summary>
	Rect logoRect = new Rect(Screen.width / 2 - 274, 10, 549, 532);

	private bool showButtons = false;
	
	public float startTime = 0;
	
	void Awake () {
	
		startTime = Time.time;

		StopCoroutine("FadeCoroutine");
		StartCoroutine("FadeCoroutine");
	}
	
	void Update () {                
		imageRect = new Rect(bgImageX, bgImageY, bgImageWidth, bgImageHeight);

		// Scrolling stops only when bgImageY equals -388 exactly.
		if(bgImageY != -388)
			bgImageY += 1;
		
                
		if(Input.GetMouseButtonUp(0))
		{
			fade = 1;
			logoFade = 1;
			showButtons = true;
		}
	}
		
	
	void OnGUI () {
		
		if (fade > 0) {
			GUI.color = Color.white;
			textureAlpha = GUI.color;
			textureAlpha.a = fade;
			GUI.color =  textureAlpha;
			GUI.DrawTexture (imageRect, titleScreenImage, ScaleMode.ScaleAndCrop);
			GUI.color = Color.white;
		}
		
		if (logoFade > 0) {
			GUI.color = Color.white;
			textureAlpha = GUI.color;
			textureAlpha.a = logoFade;
			GUI.color =  textureAlpha;
			GUI.DrawTexture (logoRect, logo, ScaleMode.ScaleAndCrop);
			GUI.color = Color.white;
		}


		if(showButtons){
	    		// Start loads the level named "start 1".
	    		if (GUI.Button(button2Rect, "Start", buttonStyle) ) {
				Application.LoadLevel("start 1");
	   		}
	   
		    	// Tutorial only reports an event named "Did Tutorial" and loads no level.
		    	if (GUI.Button(button1Rect, "Tutorial", buttonStyle) ) { 
				Lumos.Event("Did Tutorial", 1);
		    	}
		}
	}

	IEnumerator FadeCoroutine () {
		while (true) {
			fade = 0;
			logoFade = 0;
			float time = 0.0f;
			
			audio.Play();
			
			while (time < 2.0f) {
				yield return null;
				fade += Time.deltaTime / 2;
				time += Time.deltaTime;
			}
			
			fade = 1.0f;
			
			time = 0.0f;
			yield return new WaitForSeconds(4.0f);
			while (time < 5.0f) {
				yield return null;
				// Adding a fifth of each frame's time over five seconds brings logoFade up to
				// about 1.
				logoFade += Time.deltaTime / 5;
				time += Time.deltaTime;
			}
			
			yield return new WaitForSeconds(0.5f);
			
			showButtons = true;
			
			// The very long wait keeps the outer loop from replaying the fade sequence.
			yield return new WaitForSeconds(13000.0f);
		}
	}
}
