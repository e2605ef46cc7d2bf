/*
 * Runs an end-credits scene. A coroutine fades a title image in over two seconds, holds it for
 * five seconds, then fades it out and sets startCredits. Once startCredits is set, Update moves
 * the credits image up one pixel per frame and OnGUI draws it. A mouse release after that point
 * loads the titleScreen level.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class EndCredits : MonoBehaviour {

	public Texture2D credits;
	public Texture2D titleScreenImage;
	
	private Color textureAlpha;
	private float fade = 1;
	
	bool showCredits;
	
	private int screenWidth = Screen.width;
	private int screenHeight = Screen.height;
	
	public int creditsX;
	public int creditsY;
	public int creditsWidth = 1024;
	public int creditsHeight = 1536;
	
	private Rect imageRect;
	
	public bool startCredits;
	
	void Awake () {
		creditsY = 800;
		
		StopCoroutine("FadeCoroutine");
		StartCoroutine("FadeCoroutine");
	}
	
	void Update () {
		imageRect = new Rect(creditsX, creditsY, creditsWidth, creditsHeight);
		
		// Awake sets creditsY to 800 and each frame subtracts exactly 1, so this inequality halts
		// the scroll precisely at -1600.
		if(creditsY != -1600 && startCredits)
			creditsY -= 1;
		
		if(Input.GetMouseButtonUp(0) && startCredits)
			Application.LoadLevel("titleScreen");
			
		Debug.Log("bgy" + creditsY);
	}
	
	void OnGUI () {
		if (fade > 0) {
			GUI.color = Color.white;
			textureAlpha = GUI.color;
			textureAlpha.a = fade;
			GUI.color =  textureAlpha;
			GUI.DrawTexture (new Rect (0, 0, 1024, 768), titleScreenImage, ScaleMode.ScaleAndCrop);
			GUI.color = Color.white;
		}
		
		if(startCredits)
			GUI.DrawTexture (imageRect, credits, ScaleMode.ScaleAndCrop);
	}

	IEnumerator FadeCoroutine () {
		while (true) {
			fade = 0;
			float time = 0.0f;
			
			while (time < 2.0f) {
				yield return null;
				fade += Time.deltaTime / 2;
				time += Time.deltaTime;
			}
			
			fade = 1.0f;
			
			time = 0.0f;
			yield return new WaitForSeconds(5.0f);
			while (time < 5.0f) {
				yield return null;
				// Fade drops by half the elapsed time, so it passes zero about two seconds into
				// this five-second loop, and OnGUI then stops drawing the image.
				fade -= Time.deltaTime / 2;
				time += Time.deltaTime;
			}
			
			startCredits = true;
			
			// The very long wait keeps the outer loop from restarting the fade during the scene.
			yield return new WaitForSeconds(13000.0f);
		}
	}
}
