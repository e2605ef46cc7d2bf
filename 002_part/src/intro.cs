/*
 * Shows an intro splash. A coroutine plays the attached audio and fades the title image in over
 * two seconds. It holds the image for five seconds, fades it out, then loads the titleScreen
 * level. A mouse release at any point skips straight to that level.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class intro : MonoBehaviour {
	public Texture2D titleImage;
	public Texture logo;
	
	public AudioClip titleSound;

	private int screenWidth = Screen.width;
	private int screenHeight = Screen.height;
	
	private Color textureAlpha;
	private float fade = 1;
	
	void Awake () {
		StopCoroutine("FadeCoroutine");
		StartCoroutine("FadeCoroutine");
	}
	
	void Update () {}
	
	void OnGUI () {
                
		if(Input.GetMouseButtonUp(0))
			Application.LoadLevel("titleScreen");
	
		if (fade > 0) {
			GUI.color = Color.white;
			textureAlpha = GUI.color;
			textureAlpha.a = fade;
			GUI.color =  textureAlpha;
			GUI.DrawTexture (new Rect (0, 0, 1024, 768), titleImage, ScaleMode.ScaleAndCrop);
			GUI.color = Color.white;
		}
	}

	IEnumerator FadeCoroutine () {
		while (true) {
			fade = 0;
			float time = 0.0f;
			
			// Uses the AudioSource attached to this same GameObject through the audio property.
			audio.Play();
			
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
				fade -= Time.deltaTime / 2;
				time += Time.deltaTime;
			}
			
			// Fade is forced to zero so the image is not drawn before the level load takes effect.
			fade = 0.0f;
			
			Application.LoadLevel("titleScreen");
		}
	}
}
