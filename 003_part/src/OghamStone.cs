/*
 * Shows a full-screen note for one stone and pauses play while it is up. ShowOgham sets the shared
 * pause and transition flags, loads the note from XMLFile by language and oghamStoneNumber, and
 * counts the stone once. While the note is shown, OnGUI mutes sound effects and draws it with a
 * close button, and Update watches joystick button 1. Either way of closing clears the flags and
 * restores the stored volume.
 */
using UnityEngine;
using System.Collections;
using System.Xml;
using System.Xml.Serialization;

public class OghamStone : MonoBehaviour {
	private bool showOgham;
	public string note;
	public Texture2D oghamBG;
	public Texture2D bButton;
	public GUIStyle textStyle;
	public GUIStyle textStylesmall;
	public GUIStyle button;
	public GUIStyle buttonController;
	/// <summary>
	/// Set after the first showing, so later showings of this stone do not add to the found count.
	/// </summary>
	bool foundThisOne;
	private XmlDocument XMLDoc = new XmlDocument();
	public TextAsset XMLFile;
	public int oghamStoneNumber;
	bool volumeStored;
	public float currentVolume;
	static int whichOne = 0;
	
	bool mouse;
	bool controller;
	float mouseTime;
	float controllerTime;
	
	

	private void ShowOgham(){
		IsPaused.isPaused = true;
		Inventory.isTransition = true;
		ReadXML();
		showOgham = true;
		if(!foundThisOne)
		{
			Inventory.oghamsFound++;
			foundThisOne = true;
		}
		
		// With no input seen yet, fall back to mouse so OnGUI draws a clickable close button.
		CheckInput();
		if(!mouse && !controller){
			mouse = true;
			controller = false;
		}

	}

	void Update () {
		
		CheckInput();
			
		// Matches button 1 on any joystick; the note stays up 0.1 s before WaitASec clears it.
		if(Input.GetKeyDown(KeyCode.JoystickButton1) && showOgham)
		{
			print ("hello! I'm a lady too!");
			StartCoroutine(WaitASec() );
			

		}

	}
	IEnumerator WaitASec(){
		yield return new WaitForSeconds (0.1f);
		showOgham = false;
		IsPaused.isPaused = false;
		Inventory.isTransition = false;
		Inventory.sfxVolume = currentVolume;
		volumeStored = false;
		print ("hello! I'm a lady!");
	}
	
	void OnGUI(){
		if(showOgham)
		{
			// On the first draw, store the sound effect volume and then mute it. Every close path
			// restores currentVolume and clears volumeStored.
			if(!volumeStored)
			{
				currentVolume = Inventory.sfxVolume;
				Inventory.sfxVolume = 0f;
				volumeStored = true;
			}
			
			GUI.DrawTexture(new Rect(0,0, Screen.width, Screen.height), oghamBG);
			// Below 768 px tall, the label width scales with the screen. At 1024 wide, 0.1796875 ×
			// 1024 = 184, the margin the other path keeps fixed.
			if(Screen.height < 768)
				GUI.Label(new Rect(0,0, Screen.width - (0.1796875f * Screen.width), Screen.height), note, textStylesmall);
			
			else
				GUI.Label(new Rect(0,0, (Screen.width - 184), Screen.height), note, textStyle);


			// At 1024 × 768 the button sits at x = 840 and y = 768 − 0.171875 × 1024 = 592. Only
			// this branch acts on a click.
			if(mouse || Input.multiTouchEnabled){
				if(GUI.Button(new Rect(Screen.width- (0.1796875f *  Screen.width), Screen.height - (0.171875f * Screen.width), 164, 156), "", button)){
					showOgham = false;
					IsPaused.isPaused = false;
					Inventory.isTransition = false;
					Inventory.sfxVolume = currentVolume;
					volumeStored = false;
				}
			}else if (controller){
			// Its click result is not read, so closing goes through Update's joystick check.
			GUI.Button(new Rect(Screen.width- (0.1796875f *  Screen.width), Screen.height - (0.171875f * Screen.width), 164, 156), "", buttonController);
			}
		}
	}
	private void ReadXML()
	{
		
		XMLDoc.LoadXml(XMLFile.text);
		XmlNode items = XMLDoc.FirstChild;
		XmlNode languageNode = items.ChildNodes[Language.theLanguage.GetHashCode()];
		XmlNode foundOne = languageNode.ChildNodes[oghamStoneNumber];
		note = foundOne.InnerText;
	}
	
	void CheckInput(){
		// The controller check runs first, so mouse movement in the same frame leaves mouse
		// active.
		isControlerInput();
		isMouseKeyboard();
		
		if(mouse && controller){
			if(mouseTime > controllerTime){
				mouse = true;
				controller = false;
			}else{
				mouse = false;
				controller = true;
			}
		}
		

	}
	
	void isMouseKeyboard(){
		if(Input.GetAxis("Mouse X") != 0 || Input.GetAxis("Mouse Y") != 0){
			mouse = true;
			controller = false;
			mouseTime = Time.time;
		}
	}
	/// <summary>
	/// Any of buttons 0 to 19 held on joystick 1, or any named axis off zero, marks the controller
	/// active. Those axis names must exist in the input settings.
	/// </summary>
	void isControlerInput(){
		
//		 if(any joystick button is pressed)
		if( Input.GetKey (KeyCode.Joystick1Button0) ||
		 Input.GetKey (KeyCode.Joystick1Button1) ||
	    Input.GetKey (KeyCode.Joystick1Button2) ||
	    Input.GetKey (KeyCode.Joystick1Button3) ||
	    Input.GetKey (KeyCode.Joystick1Button4) ||
	    Input.GetKey (KeyCode.Joystick1Button5) ||
	    Input.GetKey (KeyCode.Joystick1Button6) ||
	    Input.GetKey (KeyCode.Joystick1Button7) ||
	    Input.GetKey (KeyCode.Joystick1Button8) ||
	    Input.GetKey (KeyCode.Joystick1Button9) ||
	    Input.GetKey (KeyCode.Joystick1Button10) ||
	    Input.GetKey (KeyCode.Joystick1Button11) ||
	    Input.GetKey (KeyCode.Joystick1Button12) ||
	    Input.GetKey (KeyCode.Joystick1Button13) ||
	    Input.GetKey (KeyCode.Joystick1Button14) ||
	    Input.GetKey (KeyCode.Joystick1Button15) ||
	    Input.GetKey (KeyCode.Joystick1Button16) ||
	    Input.GetKey (KeyCode.Joystick1Button17) ||
	    Input.GetKey (KeyCode.Joystick1Button18) ||
	    Input.GetKey (KeyCode.Joystick1Button19))
			{
				controller = true;
				mouse = false;
				controllerTime = Time.time;
			}
			
			//if any stick is moved
			if(Input.GetAxis("Horizontal") != 0 ||
			   Input.GetAxis("Vertical") != 0 ||
			   Input.GetAxis("HorizontalR") != 0 ||
			   Input.GetAxis("VerticalR") != 0 ||
			   Input.GetAxis("Trigger") != 0 ){
				
			controller = true;
			mouse = false;
			controllerTime = Time.time;
			
			}	

	}
	
}
