/*
 * Once Activate is received, shows a fixed sequence of full-screen images and pauses the game
 * while they show. Each click, or each press of joystick button 0 or 1, advances to the next
 * image. After the third image it turns the button object on, starts its one-second blink loop and
 * unpauses. Start also sets the Hero's attack range to 10.
 */
using UnityEngine;
using System.Collections;

public class VaultComputer : MonoBehaviour {
	private bool showImage;
	private bool canShow;
	public GameObject button;
	private bool blink;
	public Texture2D[] imagesToShow;
	private Texture2D curretImage;
	private int whichImage;
	public int width;
	public int height;
	public GUISkin mySkin;

	private bool controllerPressed;

	// Use this for initialization
	void Start () {
		float scale = 1f;
		this.width = (int)(Screen.width * scale);
		this.height = (int)(Screen.height * scale);
		GameObject.FindGameObjectWithTag("Hero").GetComponent<Hero>().attackRange = 10f;
		curretImage = imagesToShow[0];
		canShow = true;
	}
	void Activate () {
		showImage = true;
	}
	void Update () {
		float scale = 1f;
		this.width = (int)(Screen.width * scale);
		this.height = (int)(Screen.height * scale);
		// Read in Update because GetKeyDown is true only for the frame of the press, and OnGUI
		// consumes the flag.
		controllerPressed = Input.GetKeyDown(KeyCode.Joystick1Button0);
		controllerPressed = controllerPressed || Input.GetKeyDown(KeyCode.Joystick1Button1);
	}
	void OnGUI () {
		if (showImage && canShow) {
			IsPaused.isPaused = true;
			curretImage = imagesToShow[whichImage];
			if (GUI.Button (new Rect (0f, 0f, this.width, this.height), curretImage) || controllerPressed) {
				// OnGUI can run several times per frame, so clearing the flag keeps one press from
				// skipping several images.
				controllerPressed = false;
				whichImage++;
				// There are three steps (indexes 0 to 2), so imagesToShow needs at least three
				// entries.
				if (whichImage > 2) {
					button.active = true;
					blink = true;
					StartCoroutine("blinkButton");
					whichImage = 0;
					showImage = false;
					canShow = true;
					IsPaused.isPaused = false;
				}
			}
		}
	}

	IEnumerator blinkButton () {
		while (blink) {
			yield return new WaitForSeconds (1f);
			button.GetComponent<MeshRenderer> ().enabled = false;
			yield return new WaitForSeconds (1f);
			button.GetComponent<MeshRenderer> ().enabled = true;
		}
	}

	void disableBlink () {
		blink = false;
	}
}
