/*
 * Draws and drives a slide-in pause panel with Unity's immediate-mode GUI: volume sliders on the
 * left, collected items and the current objective on the right, and language and back buttons
 * below. Update reads mouse, keyboard and joystick input and mostly just raises the
 * controllerOpenMenu or controllerCloseMenu flags. OnGUI applies those flags by tweening a hidden
 * GameObject with iTween, then copies its x position into pauseRect on each GUI pass, so the whole
 * panel slides with it. Gamepad navigation moves an integer cursor, controllerIndex, across the
 * sliders, item slots and option buttons, and OnGUI highlights the matching control by swapping
 * skins. Pause, volume, menu-open and item state live in the static IsPaused and Inventory
 * classes, and on-screen text comes from ReadMenuWords, ReadItemDescription and ObjectiveReader.
 */
using UnityEngine;
using System;


public class pauseMenu : MonoBehaviour
{
	
	public int padding = 10;
	public int buttonHeight = 30;
	public int lineHeight = 24;
	
	/// <summary>
	/// Screen size is captured once in Awake and every layout rect below is derived from it, so
	/// OnGUI lays out against this snapshot rather than reading Screen again.
	/// </summary>
	private Vector2 screen;
	/// <summary>
	/// Golden-ratio split of the screen width: the large part is screen.x / 1.618034 and the small
	/// part is the remainder. On a 1920-wide screen that is about 1186.6 and 733.4 pixels, used for
	/// the items/options column and the volume column.
	/// </summary>
	private float goldenLargeWidth;
	private float goldenSmallWidth;
	private float aspectRatio;
	
	/// <summary>
	/// Anchor point of the item info box in GUI coordinates (top-left origin); only x and y are
	/// read, and z stays 0.
	/// </summary>
	public Vector3 boxRect;
	
	/// <summary>
	/// Speed of the tab's new-item pulse, multiplied by Time.time inside Mathf.Sin; at 7 one full
	/// cycle takes 2π/7, roughly 0.9 seconds.
	/// </summary>
	public float changeTime = 7;
	
	public Texture volBG;
	public Texture itemsBG;
	public Texture itemsBGLong;
	public Texture argatIcon;
	public Texture swordIcon;
	public Texture hurleyIcon;
	public Texture questionMarkIcon;
	public Texture questBG;
	public Texture healthAreaBG;
	public Texture healthSeg;
	public Texture healthTop;
	public Texture healthBottom;
	public Texture healthFull;
	public Texture steamSeg;
	public Texture steamTop;
	public Texture steamBottom;
	public Texture steamFull;
	public Texture optionsBG;
	public Texture sliderButton;
	
	public Texture sliderButtonOpener; 
	
	public Texture bgImage;
	public Texture oghamIcon;
	public Texture fairyRingIcon;
	public Texture blackTexture;
	
	public Texture Cake;
	public Texture Sap;
	
	public Texture controllerImage;
	
	public float SFXVol = 1f;
	public float MusicVol = 1f;
	
	/// <summary>
	/// Starting x of the panel is one full screen width to the left, so the closed panel sits
	/// entirely off screen with its right edge at x = 0.
	/// </summary>
	private float pauseX;
	
	//gui setup
	public Rect volRect = new Rect();
	public Rect pauseRect = new Rect();
	public Rect SFXPos = new Rect();
	public Rect MusicPos = new Rect();
	public Rect itemsRect= new Rect();
	public Rect argatRect = new Rect();
	public Rect swordRect = new Rect();
	public Rect hurleyRect = new Rect();
	public Rect fairyRect = new Rect();
	public Rect oghamRect = new Rect();
	public Rect questBGPos = new Rect();
	public Rect healthAreaPos = new Rect();
	public Rect optionsRect = new Rect();
	public Rect backRect = new Rect();
	public Rect objBGpos = new Rect();
	public Rect objectivePos = new Rect();
	public Rect objectiveTextPos = new Rect();
	public Rect exitRect = new Rect();
	public Rect noRect = new Rect();
	public Rect yesRect = new Rect();
	public Rect sliderRect = new Rect();
	
	private int current;
	private int max; 
	
	private int currentSteam;
	private int maxSteam; 
	
	
	/// <summary>
	/// Horizontal nudge of the pull tab relative to the panel's right edge. Update sets 10 while
	/// closed and -50 while open, and both the click test and the drawing add it, so the two stay
	/// aligned.
	/// </summary>
	private int tabOffset;
	
	public float newItemGlowSpeed = 50;
	
	public int labelWidth = 26;
	public int labelHeight = 20;
	
	public GUISkin pauseSkin;
	public GUISkin pauseControllerSkin;
	
	public Rect healthBarRect = new Rect();
	public Rect steamBarRect = new Rect();
	
	public Rect healthCoords = new Rect();
	
	public GUIStyle headerStyle; 
	public GUIStyle bodyStyle;
	public Font smaller;
	
	private bool languageSelect;
	
	private bool exitDoublecheck;
	
	private bool drawUI;
	
	private bool followFinger;
	
	private bool showInfoBox;
	
	public bool menuIsOpen;
	
	/// <summary>
	/// Set by GotNewItem and cleared when the menu is opened by a tab click or by Escape or
	/// joystick button 7; while it is true and the panel is closed, the tab pulses.
	/// </summary>
	public bool newItemGlow = false;
	public float plusFloat;
	
	private float lerpDerp;
	
	private bool showController;
	
	public bool controllerOpenMenu;
	public bool controllerCloseMenu;
	
	/// <summary>
	/// Latch so that one stick push moves the cursor one step. ControllerSupport sets it on any
	/// step and clears it only when all three axes read exactly zero.
	/// </summary>
	public bool controllerMoved;
	
	/// <summary>
	/// Gamepad cursor values: -2 nothing selected, -1 music slider, 0 SFX slider, 1 to 5 the Argat,
	/// Sword, Hurley, fairy ring and Ogham slots, 6 the language button, 7 the back button, 8
	/// English, 9 Irish.
	/// </summary>
	public int controllerIndex = -2;
	
	public bool aButtonDown;
	
	public GUIStyle itemBox;
	
	public string titleHolder;
	public string infoHolder;
	
	/// <summary>
	/// Invisible GameObject that iTween animates; its x is the panel's x.
	/// </summary>
	private GameObject slideGO;
	
	public AudioClip newItem;
	
	private string exitWord;
	private string yesWord;
	private string noWord;
	private string backWord;
	private string sureWord;
	private string objectiveWord;
	private string languageWord;
	private string selectLanguageWord;
	private string irishWord;
	private string englishWord;
	
	public Rect CakePos;
	public Rect SapPos;
	
	/// <summary>
	/// Highest reachable cursor value. It is 7 in the normal view and is raised to 9 while the
	/// language or exit sub-view is open, so the cursor can reach 8 and 9.
	/// </summary>
	private int controllerButtonMax = 7;
	
	private string platform;
	
	/// <summary>
	/// Input-mode flags. mouse anchors the info box at the pointer, controller anchors it at the
	/// selected button's centre, and controller also makes leaving the items row close the box.
	/// </summary>
	public bool controller;
	public bool mouse;
	
	public float controllerTime;
	public float mouseTime;
	
	/// <summary>
	/// Computes the layout once from the screen size. Rects passed through ResizeGUI are treated as
	/// values for a 1024 × 768 reference and scaled. optionsRect and itemsRect split the right
	/// column into a top items half and a bottom options half.
	/// </summary>
	void Awake()
	{
		screen = new Vector2(Screen.width, Screen.height);
		aspectRatio = screen.x / screen.y;
		goldenLargeWidth = screen.x / 1.618034f;
	
		goldenSmallWidth = screen.x - goldenLargeWidth;
	
		// slideGO only carries a position for iTween; DontDestroyOnLoad keeps it, and with it the
		// panel's position, across scene loads.
		slideGO = new GameObject();
		DontDestroyOnLoad(slideGO);
		//gui layout
		pauseX = -screen.x;
		pauseRect.Set(pauseX, 0, screen.x, screen.y);
		
		// Below 1024 × 768 the skin's LargeText style is switched to the smaller font. GetStyle
		// hands back the skin's own GUIStyle object, so every later use of that style sees the
		// change.
		if(screen.x < 1024 || screen.y < 768)
		{
			GUIStyle largeText = pauseSkin.GetStyle("LargeText");
			largeText.font = smaller;
		}
		
		
		
		// Only the size is scaled here. The x is then replaced so the volume background is centred
		// in the left column; for example, on a 1920-wide screen with a scaled width of 300, x =
		// 733.4/2 - 150 ≈ 216.7.
		volRect = ResizeGUI(volRect, false);
		
		volRect.Set((goldenSmallWidth/2 - volRect.width/2) , padding, volRect.width, volRect.height);
		
		// pos = true also scales x and y from the reference, so the slider positions move with the
		// resolution as well as their sizes.
		SFXPos = ResizeGUI(SFXPos, true);
		MusicPos = ResizeGUI(MusicPos, true);
		
		// Both halves have height (screen.y - 2·padding)/2. With a screen 1080 high and padding 10
		// that is 530, so itemsRect starts at y 10 and optionsRect at y 540, directly below it.
		optionsRect.Set(goldenSmallWidth, (screen.y - (padding * 2))/2 + padding, (goldenLargeWidth) - (padding * 2), (screen.y - (padding * 2))/2);
		itemsRect.Set(goldenSmallWidth, padding, (goldenLargeWidth) - (padding * 2), (screen.y - (padding * 2))/2);
		
		// The tab is made square: its scaled height is used as its width too.
		sliderRect = ResizeGUI(sliderRect, false);
		sliderRect.Set(sliderRect.x, sliderRect.y, sliderRect.height, sliderRect.height);
		
		// These two rects are relative to optionsRect because they are drawn inside
		// GUI.BeginGroup(optionsRect). They start a third of the way across plus 8 percent, and
		// span two thirds minus 15 percent of its width, the same column as the frame box drawn in
		// OnGUI.
		objectivePos.Set((optionsRect.width)/3 + (optionsRect.width * 0.08f), ((optionsRect.height) * 0.1f), (optionsRect.width)/3 *2 - (optionsRect.width * 0.15f), optionsRect.height * 0.2f + lineHeight);
		objectiveTextPos.Set((optionsRect.width)/3 + (optionsRect.width * 0.08f), ((optionsRect.height) * 0.15f), (optionsRect.width)/3 *2- (optionsRect.width * 0.15f), optionsRect.height - (optionsRect.height * 0.2f) - lineHeight);
		
		CakePos = ResizeGUI(CakePos, true);
		SapPos = ResizeGUI(SapPos, true);
		

	}
	
	// Use this for initialization
	void Start ()
	{	
		// Loads the localized labels, then places slideGO at the off-screen pauseRect.x. When
		// OnGUI copies slideGO's x, the panel therefore stays hidden. This relies on Awake having
		// created slideGO first.
		SetWords();
		slideGO.transform.position = new Vector3(pauseRect.x, 0, 0);
		DontDestroyOnLoad(slideGO);
	}
	
	/// <summary>
	/// Turns input into state changes. The tab click and Escape or joystick button 7 only set
	/// controllerOpenMenu or controllerCloseMenu, which OnGUI then applies, while the controls
	/// overlay toggles IsPaused directly.
	/// </summary>
	void Update()
	{
		isMouseKeyboard();
		
		// mouse is set true on every frame after isMouseKeyboard, so the item buttons in OnGUI
		// take the pointer branch when anchoring the info box.
		mouse = true;
				
		if(!menuIsOpen)
		{
			
			tabOffset = 10;
		}
		else
		{
			tabOffset = -50;
		}
		
		if(Input.GetMouseButtonDown(0))
		{
			// Hit test for the pull tab, using the same rect OnGUI draws it in.
			// Input.mousePosition has its origin at the bottom left while GUI uses the top left.
			// Because the rect is centred on Screen.height / 2, flipping y does not change the
			// result.
			if((new Rect(pauseRect.x + pauseRect.width - (sliderRect.width/2) + tabOffset, (Screen.height/2) - sliderRect.height/2, sliderRect.width, sliderRect.height)).Contains(Input.mousePosition))
			{	
				if(!menuIsOpen)
				{
					
					controllerOpenMenu = true;
					controllerCloseMenu = false;
					drawUI = true;
					newItemGlow = false;
					IsPaused.isPaused = true;				
					
				}
				else 
				{
					
					showInfoBox = false;
				
					controllerCloseMenu = true;
					controllerOpenMenu = false;
					IsPaused.isPaused = false;
					drawUI = false;
					
				}

				
			}
		}
		
		
		// Any left click closes an open info box and drops the gamepad cursor to -2, meaning no
		// selection.
		if(Input.GetMouseButtonDown(0) && showInfoBox)
		{
			showInfoBox = false;
			controllerIndex = -2;
		}
		
		
		// Escape or joystick button 7 opens the menu here and closes it in the later block.
		// menuIsOpen only changes in OnGUI, so at most one block acts per frame: while closed only
		// this one matches, and while open only the later one does.
		if(Input.GetKeyDown(KeyCode.Joystick1Button7) || Input.GetKeyDown(KeyCode.Escape))
		{
			
			if(!controllerOpenMenu)
			{
				if(!menuIsOpen)
				{
					controllerIndex = -2;
					controllerOpenMenu = true;
					controllerCloseMenu = false;
					drawUI = true;
					newItemGlow = false;
					IsPaused.isPaused = true;
					
					Debug.Log("OPen Menu");
				}
				
			}
		}
		
		// The controls overlay opens on the ShowControls button and closes on the next key press.
		// The else keeps the opening press from also closing it in the same frame.
		if(Input.GetButtonDown("ShowControls") && !showController)
        {
			IsPaused.isPaused = true;
			showController = true;
        }
		else if(Input.anyKeyDown && showController)
		{
			IsPaused.isPaused = false;
			print("controller false");
			showController = false;
		}
        
		
		if(Input.GetKeyDown(KeyCode.Joystick1Button7) || Input.GetKeyDown(KeyCode.Escape))
		{
			
			if(!controllerCloseMenu && menuIsOpen)
			{
				showInfoBox = false;
				
				controllerCloseMenu = true;
				controllerOpenMenu = false;
				IsPaused.isPaused = false;
				drawUI = false;
				
				Debug.Log("Close Menu");
			}
		}
		
		// Gamepad navigation runs only while the menu is open and at least one joystick name is
		// reported.
		if(menuIsOpen && Input.GetJoystickNames().Length > 0)
		{
			ControllerSupport();
		}
	}
	
	/// <summary>
	/// Skips item slots the player does not own. Going forward from index 1 to 3, it steps once if
	/// Argat is missing, again if Sword is also missing, and again if Hurley is also missing; with
	/// none of them, 1 becomes 4. Going backward the chain runs Hurley, Sword, Argat, so 3 with no
	/// items becomes 0, the SFX slider. Slots 4 and 5 are always drawn and never skipped.
	/// </summary>
	void CheckItems(bool forwards)
	{
		if(forwards)
		{
			if(controllerIndex == 1 || controllerIndex == 2 || controllerIndex == 3)
			{
				if(!Inventory.hasArgat)
				{
					controllerIndex += 1;
					if(!Inventory.hasSword)
					{
						controllerIndex += 1;
						if(!Inventory.hasHurley)
						{
							controllerIndex += 1;
							
						}
					}
				}

			}
		}
		else 
		{
			if(controllerIndex == 1 || controllerIndex == 2 || controllerIndex == 3)
			{
				
				if(!Inventory.hasHurley)
				{
					controllerIndex -= 1;
					if(!Inventory.hasSword)
					{
						controllerIndex -= 1;
						if(!Inventory.hasArgat)
						{
							controllerIndex -= 1;							
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Moves controllerIndex from the stick axes, changes the volume when a slider is selected, and
	/// handles the A button (joystick button 0) for the option buttons. Sliders -1 and 0 are on the
	/// left, items 1 to 5 sit in a row, 6 and 7 are the option buttons below them, and 8 and 9 are
	/// the language choices.
	/// </summary>
	void ControllerSupport()
	{
		float hAxis = Input.GetAxis("Horizontal");
		float vLAxis = Input.GetAxis("Vertical");
		float vRAxis = Input.GetAxis("VerticalR");
		
		// On the option row (6 up to the max), left and right behave differently from elsewhere.
		// Right only moves when a sub-view has raised the max above 7, and left from 6 or 7 jumps
		// straight to the SFX slider.
		if(!controllerMoved && (controllerIndex >= 6 && controllerIndex <= controllerButtonMax) )
		{
				
			if(hAxis > 0 && !controllerMoved)
			{
				controllerMoved = true;
				
				if(controllerButtonMax > 7)
				{
					// Stepping right past the max wraps to the music slider; for example, 9 + 1 =
					// 10 > 9 gives -1.
					controllerIndex += 1;
									
					if(controllerIndex > controllerButtonMax)
					{
						controllerIndex = -1;
					}
				}
			}
			else if(hAxis < 0 && !controllerMoved)
			{
				controllerMoved = true;
				
				if(controllerIndex == 6 || controllerIndex == 7)
				{
					controllerIndex = 0;
					
				}
				else 
				{
					// From 8 or 9, left steps back one: 9 goes to 8 and 8 goes to 7.
					controllerIndex -= 1;
				}
			}
		}
		else
		{
			if(hAxis > 0 && !controllerMoved)
			{
				controllerMoved = true;
				
				
				
				// Right walks -2, -1, 0, 1 and on up to 5. With max 7 anything past 5 wraps to -1,
				// so 5 goes to -1; with max 9, the step from 5 reaches 6, the language button.
				// CheckItems then skips missing items.
				controllerIndex += 1;
				
				if(controllerIndex > 5 && controllerButtonMax <= 7)
				{
					controllerIndex = -1;
					
				}
				else if(controllerIndex > controllerButtonMax)
				{
					
					controllerIndex = -1;						
					
				}
				
				
				CheckItems(true);			
			}
			else if(hAxis < 0 && !controllerMoved)
			{
				controllerMoved = true;
				
				// Left below -1 wraps to the max, for example -1 to 7, or to 9 while a sub-view is
				// open.
				controllerIndex -= 1;
				
				if(controllerIndex < -1)
				{
					controllerIndex = controllerButtonMax;							
				}
				
				
				CheckItems(false);	
					
			}
		}
		

		// Vertical moves from the items row: a negative axis value jumps to 6 and a positive one
		// to the max. Within the option row a positive value steps the index down and a negative
		// one steps it up. Leaving the row at either end lands on 1, which is passed through
		// CheckItems(true) to skip missing items.
		if((vRAxis < 0 || vLAxis < 0) && (!controllerMoved && ((controllerIndex >= 1) && (controllerIndex <= 5))))
		{
			controllerMoved = true;
			controllerIndex = 6;
		}
		else if((vRAxis > 0 || vLAxis > 0) && (!controllerMoved && ((controllerIndex >= 1) && (controllerIndex <= 5))))
		{
			//scrolling down when in items
		
			controllerMoved = true;
			controllerIndex = controllerButtonMax;
		
		}
		else if(!controllerMoved && ((controllerIndex >= 6) && (controllerIndex <= controllerButtonMax)))
		{
			if(vRAxis > 0 || vLAxis > 0)
			{
				controllerMoved = true;
				
				controllerIndex -= 1;
				
				if(controllerIndex < 6)
				{
					controllerIndex = 1;	
					CheckItems(true);			
				}
				
			}
			else if(vRAxis < 0 || vLAxis < 0)
			{
				controllerMoved = true;
				
				controllerIndex += 1;
				
				if(controllerIndex > controllerButtonMax)
				{
					controllerIndex = 1;					
					CheckItems(true);		
				}
			}
		}
		
		
		
		
		//VOLUME CHANGES FROM CONTROLLER
		if((vRAxis > 0 || vLAxis > 0) && ((!controllerMoved) && (controllerIndex == 0)))
		{			
			// Each stick push changes the selected volume by 0.1, clamped to 0..1; for example,
			// 0.95 + 0.1 becomes 1. If a horizontal step already set controllerMoved this frame, a
			// diagonal push moves the cursor without changing the volume.
			controllerMoved = true;
			
			Inventory.sfxVolume += 0.1f;
			
			if(Inventory.sfxVolume > 1)
			{
				Inventory.sfxVolume = 1;
			}
			
		}
		else if((vRAxis < 0 || vLAxis < 0) && ((!controllerMoved) && (controllerIndex == 0)))
		{
			controllerMoved = true;
			Inventory.sfxVolume -= 0.1f;
			
			if(Inventory.sfxVolume < 0)
			{
				Inventory.sfxVolume = 0;
			}
		}
		else if((vRAxis > 0 || vLAxis > 0) && ((!controllerMoved) && (controllerIndex == -1)))
		{
			controllerMoved = true;
			
			Inventory.musicVolume += 0.1f;
			
			if(Inventory.musicVolume > 1)
			{
				Inventory.musicVolume = 1;
			}			
		}
		else if((vRAxis < 0 || vLAxis < 0) && ((!controllerMoved) && (controllerIndex == -1)))
		{	
			controllerMoved = true;
			Inventory.musicVolume -= 0.1f;
			
			if(Inventory.musicVolume < 0)
			{
				Inventory.musicVolume = 0;
			}
		}
		
		
		
		
		// GetKeyDown is true only on the frame the button goes down, so each press runs at most
		// one of the branches below.
		aButtonDown = Input.GetKeyDown(KeyCode.Joystick1Button0);
		
		
		// In controller mode the info box stays open only while the cursor is on an item slot, 1
		// to 5.
		if(controllerIndex > 5 || controllerIndex < 1)
		{
			if(controller)
				showInfoBox = false;
		}
	
		// A on the language button opens the language sub-view and moves the cursor to 7, the back
		// button. Because this is an else-if chain, the index-7 branches do not read this same
		// press and close the view again.
		if(controllerIndex == 6 && aButtonDown)
		{
			
			languageSelect = true;
			exitDoublecheck = false;
			controllerButtonMax = 9;
			
			controllerIndex = 7;
		}
		
		else if(controllerIndex == 7 && aButtonDown && !languageSelect && !exitDoublecheck)
		{
			exitDoublecheck = true;
			languageSelect = false;
			controllerButtonMax = 9;
		}
		else if(controllerIndex == 7 && aButtonDown && languageSelect)
		{
			exitDoublecheck = false;
			languageSelect = false;
			controllerButtonMax = 7;
		}
		
		else if(controllerIndex == 7 && aButtonDown && exitDoublecheck && !languageSelect)
		{
			exitDoublecheck = false;
			languageSelect = false;
			controllerButtonMax = 7;
		}
		
		else if(controllerIndex == 8 && aButtonDown && !exitDoublecheck)
		{
			Language.theLanguage = Language.Languages.English;
			SetWords();
		}
		else if(controllerIndex == 8 && aButtonDown && exitDoublecheck)
		{
		}
		else if(controllerIndex == 9 && aButtonDown && !exitDoublecheck)
		{
			Language.theLanguage = Language.Languages.Irish;

			SetWords();
				
		}
		else if(controllerIndex == 9 && aButtonDown && exitDoublecheck)
		{
			controllerButtonMax = 7;
			controllerIndex = 7;
			exitDoublecheck = false;
			languageSelect = false;
		}
		
		
		// The step latch is released only when all three axes read exactly 0.
		if(hAxis == 0 && vRAxis == 0 && vLAxis == 0)
		{
			controllerMoved = false;
		}
		

		
	}
	 
	 /// <summary>
	 /// Draws the controls overlay, the panel, the tab and the info box, then moves the panel.
	 /// GUI.BeginGroup(pauseRect) makes every control inside it relative to the panel's top-left,
	 /// so changing pauseRect.x slides them all together. The tab and info box are drawn after
	 /// EndGroup, in screen coordinates.
	 /// </summary>
	 void OnGUI()
	 {		
		// The controls image is a fixed 1024 × 768, centred on the screen over a full-screen black
		// texture.
		if(showController)
		{	
			GUI.DrawTexture(new Rect(0, 0, screen.x, screen.y), blackTexture);
			GUI.DrawTexture(new Rect(screen.x/2 - 512, screen.y/2 - 384, 1024, 768), controllerImage, ScaleMode.ScaleAndCrop);
		}
		
		if(!Inventory.isDialogueOpen && !Inventory.isTransition)
		{
		
			// Dimming grows as the panel slides in: alpha = (pauseRect.x + width) ×
			// 0.000341796875. That is 0 when closed (x = -width) and, on a 1024-wide screen, 1024
			// × 0.000341796875 = 0.35 when fully open.
			GUI.color = new Color(0.5f,0.5f,0.5f, (pauseRect.x + pauseRect.width) * 0.000341796875f);
			
			GUI.DrawTexture(new Rect(0,0, Screen.width, Screen.height), blackTexture);
			
			GUI.color = new Color(1, 1, 1, 1);
						
			GUI.BeginGroup(pauseRect);
			
						
			
				if(drawUI)
				{
					// The slider thumbs are made square and as wide as the resolution-scaled SFX
					// slider, in both skins.
					GUI.skin = pauseSkin;
					
					pauseSkin.verticalSliderThumb.fixedWidth = SFXPos.width;
					pauseSkin.verticalSliderThumb.fixedHeight = pauseSkin.verticalSliderThumb.fixedWidth;
					
					pauseControllerSkin.verticalSliderThumb.fixedWidth = SFXPos.width;
					pauseControllerSkin.verticalSliderThumb.fixedHeight = pauseSkin.verticalSliderThumb.fixedWidth;
					
					// Two columns. The left one, goldenSmallWidth wide, centres the volume
					// background vertically between flexible spaces; the right one holds the items
					// grid and the options group.
					GUILayout.BeginArea(new Rect(0,padding,screen.x-padding,screen.y-padding));
						GUILayout.BeginHorizontal();
							GUILayout.BeginVertical(GUILayout.Width(goldenSmallWidth));
								
								GUILayout.FlexibleSpace();
								GUILayout.BeginVertical(GUILayout.Width(volRect.width));
									
									// The selected control is drawn with pauseControllerSkin as
									// its highlight. Each slider uses the skin that is current at
									// its own call, so the skin is set just before it.
									if(controllerIndex == 0)
									{
										GUI.skin = pauseControllerSkin;
									}
									else
									{
										GUI.skin = pauseSkin;
									}
									
									GUI.DrawTexture(new Rect(0,0, volRect.width, volRect.height), volBG, ScaleMode.ScaleToFit,true);
									
									
									// Top value 1 and bottom value 0, so dragging up raises the
									// volume. The slider writes straight into Inventory, the same
									// field ControllerSupport changes.
									Inventory.sfxVolume = GUI.VerticalSlider(SFXPos, Inventory.sfxVolume, 1f,0);
									
									if(controllerIndex == -1)
									{
										GUI.skin = pauseControllerSkin;
									}
									else
									{
										GUI.skin = pauseSkin;
									}
									
									
									Inventory.musicVolume = GUI.VerticalSlider(MusicPos, Inventory.musicVolume, 1f , 0);
									
									
									
								GUILayout.EndVertical();
								GUILayout.FlexibleSpace();
							GUILayout.EndVertical();
							
							GUILayout.BeginVertical(GUILayout.MaxWidth(goldenLargeWidth));
								GUILayout.BeginVertical();
								
									GUI.DrawTexture(itemsRect, itemsBG, ScaleMode.StretchToFill);
									
									GUILayout.Space(padding);
									// Row of five equal slots. Each button is capped at
									// (itemsRect.width - 2·padding)/5 wide and at half the items
									// height minus 10 tall. An item not yet owned is drawn as a
									// question-mark button with no action, so the remaining slots
									// keep their positions.
									GUILayout.BeginHorizontal(GUILayout.Width(50));
										GUILayout.Space(padding);
									
									//ITEMS SECTION
									if(Inventory.hasArgat)
									{
										
									
										if(controllerIndex == 1)
										{
											GUI.skin = pauseSkin;
										}
										else
										{
											GUI.skin = pauseControllerSkin;
										}
										// A click, or the gamepad cursor on 1, shows the
										// description. Because the cursor test is part of the
										// condition, the description is re-read and re-split on
										// every OnGUI call while the slot stays selected.
										if(GUILayout.Button(argatIcon,"textureButton", GUILayout.MaxWidth((itemsRect.width - padding * 2)/5), GUILayout.MaxHeight(itemsRect.height/2 - 10)) || controllerIndex == 1)
										{
											if(mouse)
											{
												// Mouse anchor: Input.mousePosition has a
												// bottom-left origin, so y is flipped against
												// screen.y to get GUI coordinates.
												boxRect = new Vector3(Input.mousePosition.x ,screen.y - Input.mousePosition.y,0);
											}
											else if(controller)
											{
												// Controller anchor: the centre of the rect
												// GUILayout just gave this button.
												argatRect = GUILayoutUtility.GetLastRect();
												
												boxRect = new Vector3(argatRect.center.x , argatRect.center.y ,0);
											}
											
											// The description text is split at '@' into a title
											// and a body. split[1] exists only if the text
											// contains at least one '@'; otherwise indexing it
											// throws.
											string temp = ReadItemDescription.ReadXML("Argatlamh");
												
											string[] split = temp.Split(new char[]{'@'});
											
											titleHolder = split[0];
											infoHolder = split[1];
												
											showInfoBox = true;
												
											
										}
									}
									else if(GUILayout.Button(questionMarkIcon,"textureButton", GUILayout.MaxWidth((itemsRect.width - padding * 2)/5), GUILayout.MaxHeight(itemsRect.height/2 - 10)))
									{
										 
									}
									
									if(Inventory.hasSword)
									{
										if(GUILayout.Button(swordIcon,"textureButton", GUILayout.MaxWidth((itemsRect.width - padding * 2)/5), GUILayout.MaxHeight(itemsRect.height/2 - 10))|| controllerIndex == 2)
										{
											if(mouse)
											{
												boxRect = new Vector3(Input.mousePosition.x ,screen.y - Input.mousePosition.y,0);
											}
											else if(controller)
											{
												swordRect = GUILayoutUtility.GetLastRect();
												
												boxRect = new Vector3(swordRect.center.x , swordRect.center.y ,0);
											}
											
											string temp = ReadItemDescription.ReadXML("Sword");
												
											string[] split = temp.Split(new char[]{'@'});
											
											titleHolder = split[0];
											infoHolder = split[1];
											showInfoBox = true;
										}
									}
									else if(GUILayout.Button(questionMarkIcon,"textureButton", GUILayout.MaxWidth((itemsRect.width - padding * 2)/5), GUILayout.MaxHeight(itemsRect.height/2 - 10)))
									{
										 
									}
										
									
									
									
									if(Inventory.hasHurley)
									{
										if(GUILayout.Button(hurleyIcon,"textureButton", GUILayout.MaxWidth((itemsRect.width - padding * 2)/5), GUILayout.MaxHeight(itemsRect.height/2 - 10)) || controllerIndex == 3)
										{
											
											if(mouse)
											{
												boxRect = new Vector3(Input.mousePosition.x ,screen.y - Input.mousePosition.y,0);
											}
											else if(controller)
											{
												hurleyRect = GUILayoutUtility.GetLastRect();
												
												boxRect = new Vector3(hurleyRect.center.x , hurleyRect.center.y ,0);
											}
											
											string temp = ReadItemDescription.ReadXML("Hurley");
												
											string[] split = temp.Split(new char[]{'@'});
											
											titleHolder = split[0];
											infoHolder = split[1];
											
											showInfoBox = true;
										}
									}
									else if(GUILayout.Button(questionMarkIcon,"textureButton", GUILayout.MaxWidth((itemsRect.width - padding * 2)/5), GUILayout.MaxHeight(itemsRect.height/2 - 10)))
									{
										
									}
									
									// The fairy ring and Ogham slots are always drawn; only their
									// counters change.
									if(GUILayout.Button(fairyRingIcon,"textureButton", GUILayout.MaxWidth((itemsRect.width - padding * 2)/5), GUILayout.MaxHeight(itemsRect.height/2 - 10)) || controllerIndex == 4)
									{
										if(mouse)
											{
												boxRect = new Vector3(Input.mousePosition.x ,screen.y - Input.mousePosition.y,0);
											}
											else if(controller)
											{
												fairyRect = GUILayoutUtility.GetLastRect();
												
												boxRect = new Vector3(fairyRect.center.x , fairyRect.center.y ,0);
											}
										
										
										
										string temp = ReadItemDescription.ReadXML("Faery rings");
											
										string[] split = temp.Split(new char[]{'@'});
										
										titleHolder = split[0];
										infoHolder = split[1];
										
										showInfoBox = true;
									}
									
									// GetLastRect returns the button just laid out. The
									// found/total counter is centred on it, 15 pixels above its
									// bottom edge; with labelWidth 26 the box starts 13 pixels
									// left of the slot centre.
									fairyRect = GUILayoutUtility.GetLastRect();
									GUI.Box(new Rect(fairyRect.x + fairyRect.width/2 - labelWidth/2, fairyRect.y + fairyRect.height - labelHeight - 15, labelWidth, labelHeight), Inventory.faeryFound.ToString() + "/ 9", "CollectionMarkers");
									
									if(GUILayout.Button(oghamIcon,"textureButton", GUILayout.MaxWidth((itemsRect.width - padding * 2)/5), GUILayout.MaxHeight(itemsRect.height/2 - 10)) || controllerIndex == 5)
									{
										if(mouse)
											{
												boxRect = new Vector3(Input.mousePosition.x ,screen.y - Input.mousePosition.y,0);
											}
											else if(controller)
											{
												oghamRect = GUILayoutUtility.GetLastRect();
												
												boxRect = new Vector3(oghamRect.center.x , oghamRect.center.y ,0);
											}
										
										
																				
										
										
										string temp = ReadItemDescription.ReadXML("Ogham");
											
										string[] split = temp.Split(new char[]{'@'});
										
										titleHolder = split[0];
										infoHolder = split[1];
										
											
										showInfoBox = true;
									}
									
									oghamRect = GUILayoutUtility.GetLastRect();
									GUI.Box(new Rect(oghamRect.x + oghamRect.width/2 - labelWidth/2, oghamRect.y + oghamRect.height - labelHeight - 15, labelWidth, labelHeight), Inventory.oghamsFound.ToString() + "/ 8", "CollectionMarkers");
									
									GUILayout.Space(padding);
									GUILayout.EndHorizontal();
									
									#region Changeable icons
									
									// Second row: a quest background label sized to the items
									// area's aspect ratio. The Cake and Sap buttons are placed at
									// absolute positions rather than through layout, centred
									// horizontally and three quarters of the way down itemsRect.
									GUILayout.BeginHorizontal(GUILayout.Width(optionsRect.width - padding * 2));
										GUILayout.FlexibleSpace();
										GUILayout.Label(questBG, GUILayout.Height(itemsRect.height/2 -10), GUILayout.Width((itemsRect.height/2 -10) * (itemsRect.width/itemsRect.height)));
										
										
										GUILayout.FlexibleSpace();
										Rect questionBGRect = GUILayoutUtility.GetLastRect();
										
										if(Inventory.hasCake && GUI.Button(new Rect((itemsRect.x) + (itemsRect.width / 2- CakePos.width/2), (itemsRect.height) - (itemsRect.height / 4) - CakePos.height / 2, CakePos.height, CakePos.width), Cake, "textureButton"))
										{
											boxRect = new Vector3(Input.mousePosition.x ,screen.y - Input.mousePosition.y,0);
											
											string temp = ReadItemDescription.ReadXML("Cake");
											
											string[] split = temp.Split(new char[]{'@'});
											
											titleHolder = split[0];
											infoHolder = split[1];
											showInfoBox = true;
										}
										if(Inventory.hasSap && GUI.Button(new Rect((itemsRect.x) + (itemsRect.width / 2- SapPos.width/2), (itemsRect.height) - (itemsRect.height / 4) - SapPos.height / 2, SapPos.height, SapPos.width), Sap, "textureButton"))
										{
											boxRect = new Vector3(Input.mousePosition.x ,screen.y - Input.mousePosition.y,0);
											
											string temp = ReadItemDescription.ReadXML("Sap");
											
											string[] split = temp.Split(new char[]{'@'});
											
											titleHolder = split[0];
											infoHolder = split[1];
											showInfoBox = true;
										}
										
									GUILayout.EndHorizontal();
									
									#endregion
									
									
								GUILayout.EndVertical();
								
								
								// Inside this group coordinates are relative to optionsRect, which
								// is why objectivePos and objectiveTextPos were computed from its
								// size alone.
								GUI.BeginGroup(optionsRect);
								
									GUI.DrawTexture(new Rect(0,0, optionsRect.width, optionsRect.height), optionsBG, ScaleMode.StretchToFill);
									
									GUI.skin = pauseSkin;
									if(controllerIndex == 6)
									{
										GUI.skin = pauseControllerSkin;
									}
									else
									{
										GUI.skin = pauseSkin;
									}
									
									// Mouse path into the language view. It sets the same flags
									// and max as A on index 6 but leaves the cursor where it is.
									if(GUI.Button(new Rect(optionsRect.width * 0.06f, optionsRect.height * 0.15f, optionsRect.width/3, buttonHeight), languageWord))
									{
										languageSelect = true;
										exitDoublecheck = false;
										controllerButtonMax = 9;
									}
									
									// The back button is drawn only while a sub-view is open;
									// clicking it clears both flags.
									if((exitDoublecheck || languageSelect))
									{
										if(controllerIndex == 7)
										{
											GUI.skin = pauseControllerSkin;
										}
										else
										{
											GUI.skin = pauseSkin;
										}
										if(GUI.Button(new Rect(optionsRect.width * 0.06f, optionsRect.height - buttonHeight - (optionsRect.height * 0.06f), optionsRect.width/3, buttonHeight), "< " + backWord))
										{
											exitDoublecheck = false;
											languageSelect = false;
										}
									}
									
									// With GUI.skin set to null the frame box uses Unity's default
									// skin. Its rect spans the same column as the objective
									// labels, with 15 percent margins top and bottom.
									GUI.skin = null;
									GUI.Box (new Rect((optionsRect.width)/3 + (optionsRect.width * 0.08f), ((optionsRect.height) * 0.15f), (optionsRect.width)/3 *2 - (optionsRect.width * 0.15f), optionsRect.height - ((optionsRect.height) * 0.15f)*2 ), "");
									
									GUI.skin = pauseSkin;
									
									if(!exitDoublecheck && !languageSelect)
									{
										// Labels use the LargeText style on screens at least 768
										// pixels high and smallText below that.
										if(screen.y >= 768)
										{
											GUI.Label (objectivePos, objectiveWord, "LargeText");
											GUI.Label (objectiveTextPos, Inventory.objective, "LargeText");
										}
										else
										{
											GUI.Label (objectivePos, objectiveWord, "smallText");
											GUI.Label (objectiveTextPos, Inventory.objective, "smallText");
										}
										
									}
									
									if(languageSelect)
									{
										
										if(screen.y >= 768)
										{
											GUI.Label(objectivePos, selectLanguageWord, "LargeText");
										}
										else
										{
											GUI.Label(objectivePos, selectLanguageWord, "smallText");
										}
										
										if(controllerIndex == 8)
										{
											GUI.skin = pauseControllerSkin;
										}
										else
										{
											GUI.skin = pauseSkin;
										}
										// The two language buttons sit side by side below the
										// header, each a quarter of the options width minus
										// padding. Choosing one reloads all labels through
										// SetWords.
										if(GUI.Button(new Rect(objectiveTextPos.x + padding, objectiveTextPos.y + objectivePos.height, optionsRect.width/4 - padding, buttonHeight), englishWord))
										{
											Language.theLanguage = Language.Languages.English;
											
											SetWords();
											
											
										}
										
										if(controllerIndex == 9)
										{
											GUI.skin = pauseControllerSkin;
										}
										else
										{
											GUI.skin = pauseSkin;
										}
										if(GUI.Button(new Rect(objectiveTextPos.x + optionsRect.width/4 + padding, objectiveTextPos.y + objectivePos.height, optionsRect.width/4 - padding, buttonHeight), irishWord))
										{
											Language.theLanguage = Language.Languages.Irish;
											SetWords();
										}
									}
									
									
								GUI.EndGroup();
								
							GUILayout.EndVertical();
						
						GUILayout.EndHorizontal();
						
						
					GUILayout.EndArea();
					
					
					
					GUI.skin = pauseSkin;
				}
				
					
			GUI.EndGroup();
			
			//tab button
			if(!Inventory.isTransition)
			{
				// The tab is drawn outside the group in screen coordinates, in the same rect the
				// click test in Update checks.
				if(!menuIsOpen)
				{
					if(newItemGlow)
					{
							
						// The pulse value is the sine of time × changeTime plus plusFloat, used as
						// both grey level and alpha. With plusFloat 1 it swings between 0 and 2;
						// with plusFloat 0 it swings between -1 and 1.
						lerpDerp = Mathf.Sin (Time.time * changeTime) + plusFloat;
						
						GUI.color = new Color (lerpDerp, lerpDerp, lerpDerp, lerpDerp);
						
						GUI.DrawTexture(new Rect(pauseRect.x + pauseRect.width - (sliderRect.width/2) + tabOffset, (screen.y/2) - sliderRect.height / 2, sliderRect.width, sliderRect.height), sliderButtonOpener);
						
					}
					else
					{
						GUI.color = new Color (1, 1, 1, 1);
						GUI.DrawTexture(new Rect(pauseRect.x + pauseRect.width - (sliderRect.width/2) + tabOffset, (screen.y/2) - sliderRect.height / 2, sliderRect.width, sliderRect.height), sliderButtonOpener);
					}
				}
				else
				{
					// The open panel uses the plain sliderButton texture with no pulse.
					GUI.DrawTexture(new Rect(pauseRect.x + pauseRect.width - (sliderRect.width/2) + tabOffset, (screen.y/2) - sliderRect.height / 2, sliderRect.width, sliderRect.height), sliderButton);
				}	
			}
			
				
				
			
			//InfoBox
			if(showInfoBox)
			{
				GUI.skin = pauseSkin;
				
				GUIContent displayText = new GUIContent(infoHolder);
				
				float titleSize = headerStyle.CalcHeight(new GUIContent(titleHolder), 40);
				
		
				// The 400 × 400 box starts 322 pixels left of the anchor and hangs down from it.
				// The divider texture sits 90 pixels below its top, the title at 120 with a height
				// measured by headerStyle, and the body two line heights lower, at 168 with
				// lineHeight 24.
				GUI.Box(new Rect(boxRect.x - 322, boxRect.y, 400, 400), "");
				
				GUI.DrawTexture(new Rect(boxRect.x - 322, boxRect.y + 90, 400, 10), bgImage, ScaleMode.ScaleAndCrop, true, 0);
				
				GUI.Label(new Rect(boxRect.x - 312, boxRect.y + 120, 380, titleSize), new GUIContent(titleHolder), headerStyle);
				
				GUI.Label(new Rect(boxRect.x - 300, boxRect.y + 120 + (lineHeight * 2), 350, 300), infoHolder, bodyStyle);
	
				
			}
			
			//this is for touch controls...  followFinger swipe stuff.
			
			if(followFinger)
			{
				IsPaused.isPaused = true;
				// While dragging, the panel's right edge follows the pointer, and slideGO is moved
				// to match so a tween starts from there after release.
				pauseRect.x = Input.mousePosition.x - pauseRect.width;
				
				
				
				slideGO.transform.position = new Vector2(Input.mousePosition.x - pauseRect.width, 0);
				
				
				
			}
			else
			{
				// Otherwise the panel copies slideGO's x. This is how the iTween slides become
				// visible: iTween moves the GameObject, and the next GUI pass reads its position.
				pauseRect.x = slideGO.transform.localPosition.x;
			}
			
			if(followFinger)
			{
				//mouseButton was way too sensitive so I caught it.
				if(Input.GetMouseButtonUp(0))
				{	
					iPadConsole.iPadDebug = "touch released ";
					
					// On release the panel snaps by screen half: left of the middle closes it and
					// right of the middle opens it, each with a 0.5-second tween. A release
					// exactly at the middle, or outside 0..Screen.width, leaves followFinger set.
					if(Input.mousePosition.x < Screen.width/2)
					{
						if(Input.mousePosition.x > 0)
						{
							iPadConsole.iPadDebug = "should close ";
							iTween.MoveTo(slideGO, 
							 	iTween.Hash("x", -pauseRect.width,
										"time", .5));
							
							IsPaused.isPaused = false;
							drawUI = false;
							followFinger = false;
							menuIsOpen = false;
							Inventory.isMenuOpen = false;
						}
					}
					else if(Input.mousePosition.x > Screen.width/2)
					{
						if(Input.mousePosition.x < Screen.width)
						{
							iPadConsole.iPadDebug = "should open ";
							iTween.MoveTo(slideGO, 
							 	iTween.Hash("x", 0,
										"time", .5));
							
							drawUI = true;
							followFinger = false;
							menuIsOpen = true;
							Inventory.isMenuOpen = true;
									
						}
					}
					
				}
				
			}
			
			// The close flag is cleared once applied. While the open flag is set, the tween and
			// menu state are reapplied on every OnGUI call.
			if(controllerCloseMenu)
			{		
				controllerOpenMenu = false;
				controllerCloseMenu = false;
				
				// Sliding to x = -width puts the panel's right edge at 0, fully off screen, the
				// same place pauseX put it in Awake.
				iTween.MoveTo(slideGO, 
				    iTween.Hash("x", -pauseRect.width,
							"time", .5));
				
				IsPaused.isPaused = false;
				drawUI = false;
				followFinger = false;
				menuIsOpen = false;
				Inventory.isMenuOpen = false;
						
			}   
			
			if(controllerOpenMenu)
			{
				controllerCloseMenu = false;
				
				iTween.MoveTo(slideGO, 
				    iTween.Hash("x", 0,
							"time", .5));
				       
				
				drawUI = true;
				followFinger = false;
				menuIsOpen = true;
				Inventory.isMenuOpen = true;
			}
		}
	}
	
	/// <summary>
	/// Public hook that makes the closed tab pulse. The flag is cleared the next time the menu is
	/// opened by a click, Escape or joystick button 7.
	/// </summary>
	public void GotNewItem()
	{
		newItemGlow = true;
	}
	
	/// <summary>
	/// Reloads the objective text and the menu labels from the readers, looked up by fixed English
	/// keys. It is called at Start and after each language change, so OnGUI draws the new words on
	/// its next pass.
	/// </summary>
	private void SetWords()
	{		
		Inventory.objective = ObjectiveReader.ReadXML(Inventory.objectiveNo);
		backWord = ReadMenuWords.ReadXML("Back");
		yesWord = ReadMenuWords.ReadXML("Yes");
		noWord = ReadMenuWords.ReadXML("No");
		sureWord = ReadMenuWords.ReadXML("Exit - Are You Sure");
		objectiveWord = ReadMenuWords.ReadXML("Objective");
		exitWord = ReadMenuWords.ReadXML("Exit");
		languageWord = ReadMenuWords.ReadXML("Language");
		englishWord = ReadMenuWords.ReadXML("English");
		irishWord = ReadMenuWords.ReadXML("Irish");
	}
		
	/// <summary>
	/// Scales a rect given for a 1024 × 768 reference to the current screen: width by screen.x/1024
	/// and height by screen.y/768. For example, 100 × 50 on 1920 × 1080 becomes 187.5 × 70.3125.
	/// With pos true, x and y are scaled the same way; otherwise they are returned unchanged.
	/// </summary>
	private Rect ResizeGUI(Rect _rect, bool pos)
	{
		float rectWidth = _rect.width /1024;

		rectWidth *= screen.x;
		float rectHeight = _rect.height / 768;
		
		rectHeight *= screen.y;
		
		// check if the _rect is for choosing the position, if so resize the position too.
		if(pos)
		{
			float rectX = _rect.x / 1024 * screen.x;
			float rectY = _rect.y / 768 * screen.y;
			return new Rect(rectX,rectY, rectWidth, rectHeight);
		}
		else
		{
			return new Rect(_rect.x, _rect.y, rectWidth, rectHeight);
		}
	}
	
	/// <summary>
	/// Any mouse movement marks mouse input and records the time. If controller mode is set, it
	/// also closes the info box and clears the cursor to -2.
	/// </summary>
	private void isMouseKeyboard()
	{
		if(Input.GetAxis("Mouse X") != 0 || Input.GetAxis("Mouse Y") != 0)
		{
			mouse = true;
			mouseTime = Time.time;
			if(controller)
			{
				showInfoBox = false;
				controllerIndex = -2;
			}
		}
	}
	
	/// <summary>
	/// Marks controller input and records the time when any of joystick 1's buttons 0 to 19 is
	/// held, or when any of the five named axes is off zero. It only sets controller and never
	/// clears mouse.
	/// </summary>
	private void isControlerInput ()
	{
		//the buttons 
		if (
			Input.GetKey (KeyCode.Joystick1Button0) ||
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
			Input.GetKey (KeyCode.Joystick1Button19)
			)
		{
			controller = true;
			controllerTime = Time.time;
		}
		
		if((Input.GetAxis("Horizontal") != 0 || Input.GetAxis("Vertical") != 0) || (Input.GetAxis("HorizontalR") != 0 || Input.GetAxis("VerticalR") != 0) || Input.GetAxis("Trigger") != 0)
		{
			controller = true;
			controllerTime = Time.time;
		}
	}
}
