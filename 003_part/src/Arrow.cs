/*
 * Shows a continue button on a transition screen and loads levelToLoad when it is used: by
 * clicking the on-screen button in mouse mode, or by pressing joystick button 1 in controller
 * mode. CheckInput recomputes the mouse and controller flags every frame from recent mouse motion
 * versus joystick buttons and axes. OnGUI draws the button texture for whichever mode is active.
 * Before loading, both paths broadcast NextScreenStartPosition to the GameManager-tagged object
 * and clear Inventory.isTransition.
 */
using UnityEngine;

public class Arrow : MonoBehaviour {
	public GameObject moveableArrow;
	private RaycastHit hit;
	private bool touching;
	public string levelToLoad;
	private Vector3 offset;
	private Ray ray;
	public Texture2D continueButton, continueButtonHover, bButton;
	private float mouseTime,controllerTime;
	public LevelLoader.ScreenStartPosition NextScreenStartPosition;
	public bool mouse,controller;
	/// <summary>
	/// Fractions of the free screen space, so the button stays on screen. For example, a 1920-wide
	/// screen with a 200-wide texture gives x = (1920-200)*0.83 = 1427.6.
	/// </summary>
	private float buttonYPos = 0.9f,buttonXPos = 0.83f;

	private void Start () {
		Resources.UnloadUnusedAssets();//when coming back from the level, it gets rid of all the unused loaded unity assets
		offset = new Vector3(0,0,10);
		touching = false;
		
		CheckInput();
		// If no input was detected on the first frame, fall back to mouse mode so that OnGUI draws
		// a clickable button.
		if(!mouse && !controller)
		{
			mouse = true;
			controller = false;
		}
	}
	
	private void Update(){
		CheckInput();
		if(Input.GetButtonUp("Fire1")){//Touch Up
			Touching();
		}
		else{
			// Camera rotation is allowed again on every frame that has no Fire1 release.
			Camera.mainCamera.GetComponent<CameraCode>().CanRotate(true);
		}
		// Joystick button 1 acts as the continue button in controller mode and runs the same steps
		// as the GUI button in OnGUI.
		if(controller && Input.GetKeyDown(KeyCode.Joystick1Button1))
		{
			GameObject.FindGameObjectWithTag("GameManager").BroadcastMessage("setStartPosition",NextScreenStartPosition.ToString());//Send the Start Position, before starting the new level
			Inventory.isTransition = false;
			Application.LoadLevel(levelToLoad);
		}
	}

	private void Touching(){
		
	}
	
	private void OnGUI(){
		// On touch-capable devices the clickable button is drawn even when the controller flag is
		// set.
		if(mouse || Input.multiTouchEnabled)//when is mouse enough
		{
			GUI.skin.button.normal.background = continueButton;
			GUI.skin.button.hover.background = continueButtonHover;
			GUI.skin.button.active.background = continueButtonHover;
			if(GUI.Button(new Rect((Screen.width-continueButton.width)*buttonXPos, (Screen.height-continueButton.height)*buttonYPos, continueButton.width, continueButton.height),""))//continue button
			{
				GameObject.FindGameObjectWithTag("GameManager").BroadcastMessage("setStartPosition",NextScreenStartPosition.ToString());//Send the Start Position, before starting the new level
				Inventory.isTransition = false;
				Application.LoadLevel(levelToLoad);
			}
		}
		else if(controller){
			GUI.skin.button.normal.background = bButton;
			// In controller mode this button is only a prompt: its click result is ignored, and
			// the level load happens in Update.
			GUI.Button(new Rect((Screen.width-bButton.width)*buttonXPos, (Screen.height-bButton.height)*buttonYPos, bButton.width, bButton.height),"");

		}
	}

	/* Checks the input being used, Keyborad, Mouse or Controller*/
	private void CheckInput(){
		// Each check sets one flag and clears the other, and the mouse check runs last, so mouse
		// movement wins within a frame. Both flags are still set only if they started that way, in
		// which case the later timestamp decides and a tie goes to controller.
		isControlerInput();
		isMouseKeyboard();
		if(mouse && controller)
		{
			if(mouseTime > controllerTime)
			{
				mouse = true;
				controller = false;
			}
			else{
				mouse = false;
				controller = true;
			}

		}
	}
	private void isMouseKeyboard()
	{
		// Mouse movement switches to mouse mode; a click alone does not.
		if(Input.GetAxis("Mouse X") != 0 || Input.GetAxis("Mouse Y") != 0)//mouse input?
		{
			mouse = true;
			controller = false;
			mouseTime = Time.time;
		}
	}
	private void isControlerInput(){
		// Buttons 0 to 19 of joystick 1, checked while held down.
		if( Input.GetKey("joystick 1 button 0") || Input.GetKey("joystick 1 button 1") || Input.GetKey("joystick 1 button 2") ||
		   Input.GetKey("joystick 1 button 3") || Input.GetKey("joystick 1 button 4") || Input.GetKey("joystick 1 button 5") ||
		   Input.GetKey("joystick 1 button 6") || Input.GetKey("joystick 1 button 7") || Input.GetKey("joystick 1 button 8") ||
		   Input.GetKey("joystick 1 button 9") || Input.GetKey("joystick 1 button 10") || Input.GetKey("joystick 1 button 11") || 
		   Input.GetKey("joystick 1 button 12") || Input.GetKey("joystick 1 button 13") || Input.GetKey("joystick 1 button 14") ||  
		   Input.GetKey("joystick 1 button 15") || Input.GetKey("joystick 1 button 16") || Input.GetKey("joystick 1 button 17") || 
		   Input.GetKey("joystick 1 button 18") || Input.GetKey("joystick 1 button 19") )//controller input?
		{
			controller = true;
			mouse = false;
			controllerTime = Time.time;
		}
		// Any stick or trigger deflection also selects controller mode. These axis names must be
		// defined in the Input Manager.
		if(Input.GetAxis ("Horizontal") != 0 || Input.GetAxis ("Vertical") != 0 || Input.GetAxis ("HorizontalR") != 0 || Input.GetAxis ("VerticalR") != 0 || Input.GetAxis ("Trigger") != 0)
		{
			controller = true;
			mouse = false;
			controllerTime = Time.time;
		}
	}
}
