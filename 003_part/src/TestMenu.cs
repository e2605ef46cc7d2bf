/*
 * Drives a title menu drawn with Unity's immediate-mode GUI, usable by mouse or joystick. Start
 * loads the save file, language and scene list, and fixes the button width and the number of
 * stick-selectable items. Update turns stick movement into a highlighted index and records the A
 * button. OnGUI first acts on that press through SelectMenuItem, then draws the buttons,
 * highlighting the selected index. Three flags share the state: newGameCheck shows a Yes/No
 * confirmation, languageButton shows the language list, and languageController makes the stick
 * move through languages.
 */
using UnityEngine ;
using System.Collections.Generic ;
using System.IO;

public class TestMenu : MonoBehaviour
{
    /// <summary>
    /// Loaded once in Start; Continue reads gameStarted and levelToLoad from it, and SaveTheGame
    /// copies its quest stages.
    /// </summary>
    private SaveGame.SaveGameData saveGameData;

    private SaveGame saveGame = new SaveGame();
    private bool sword = true;
    private bool hurley = true;
    private bool argat = true;
    private string[] languages;
    /// <summary>
    /// One flag per language; in OnGUI each holds whether that language's button was clicked on
    /// this pass.
    /// </summary>
    private bool[] whichLanguage;
    private string[] scenes;
    /// <summary>
    /// True while the language list is drawn in place of the Language button.
    /// </summary>
    private bool languageButton;
    public GUISkin mySkin;
    public GUISkin tempSkin;
    public Color myColour;
    private Texture2D tempTex;
    public bool isGameComplete;
    private float buttonsWidth;
    public int buttonsHeight;
    public GameObject MusicPlayer;
    public Rect ButtonsRect = new Rect();

    public bool ShowLevelSelect;

    /// <summary>
    /// Latches after one stick step so that holding the stick moves the highlight only once;
    /// cleared when the axis returns to zero.
    /// </summary>
    public bool controllerMoved;
    /// <summary>
    /// Set from the joystick's first button and cleared after SelectMenuItem runs, so that one
    /// press fires once even though OnGUI runs several times per frame.
    /// </summary>
    public bool aButtonDown;
    /// <summary>
    /// While true, the stick steps through the language list instead of the main items.
    /// </summary>
    public bool languageController;
    private Rect newGameRect;
    private Rect continueGameRect;
    /// <summary>
    /// Item highlighted by the controller; -1 means none, which is the case at start and after any
    /// mouse movement.
    /// </summary>
    public int controllerIndex;
    /// <summary>
    /// Order of stick items: Continue 0, New Game 1, Arena 2 when the game is complete, then
    /// Language, then Exit in debug builds.
    /// </summary>
    public int numberOfMenuItems;
    private string continueWord;
    private string newGameWord;
    private string languageWord;
    private string yesWord;
    private string noWord;
    private string sureWord;
    private string levelLoaderWord;
    private string arenaWord;
    /// <summary>
    /// True while the New Game confirmation is shown, with Yes as item 0 and No as item 1.
    /// </summary>
    private bool newGameCheck;

    public float screenWidth ;
    public float screenHeight ;

    public string focusedName = string.Empty;

    public float selectLevelXMul = 0.5f;
    public float selectLevelYMul = 0.97f;

    /// <summary>
    /// Fraction of the height left after one button at which the confirmation buttons sit.
    /// </summary>
    public float newGameContinueYMul = 0.887f;
    public float continueXMul = 0.692f;
    public float newGameXMul = 0.308f;

    /// <summary>
    /// Style of the main buttons; Update switches it to the small style on short screens.
    /// </summary>
    string buttonStyle = "Button";

    void Start ()
    {
        // Whether the game was finished decides if the Arena item exists.
        GameCompleted.Init() ;
        isGameComplete = GameCompleted.LoadIsComplete() ;

        // Removes a GameManager object carried over from an earlier scene, if one is present.
        GameObject gameManager = GameObject.FindGameObjectWithTag("GameManager") ;
        if (gameManager != null)
        {
            Destroy(gameManager) ;
        }

        // Scene names, one per line of the scenenames resource, used by the test menu's level
        // list.
        scenes = LoadNames();

        saveGame.Initialize() ;
        // The saved language becomes the current one before any menu words are read.
        saveGameData = SaveGame.LoadSaveGame("savegame.dat");
        Language.theLanguage = saveGameData.language;
        languages = new string[Language.languageCount];
        whichLanguage = new bool[Language.languageCount];
        
        // Fills the language names from the enum and marks the current one; SetWords then
        // overwrites the first two names with translated labels.
        for (int i = 0; i < Language.languageCount; i++)
        {
            Language.Languages language = (Language.Languages)i;
            languages[i] = language.ToString();
            if (languages[i] == Language.theLanguage.ToString()) {
                whichLanguage[i] = true;
            } else {
                whichLanguage[i] = false;
            }
        }




        // Buttons are a quarter of the longer screen side, so 1280 by 720 gives 320; the division
        // is on integers, so any remainder is dropped.
        if (Screen.width > Screen.height) {
            buttonsWidth = Screen.width/4;
        } else {
            buttonsWidth = Screen.height/4;
        }

        // Kept so the greyed-out Continue button can restore the normal colour afterwards.
        myColour = GUI.color;
        SetWords();

        // On a 768-pixel-high screen this band starts at y 540 and is about 70 pixels high.
        ButtonsRect = new Rect(0, Screen.height * 0.703125f, Screen.width, Screen.height * 0.0911458f) ;
        newGameRect = new Rect(Screen.width/2 - buttonsWidth - 10, ButtonsRect.y + 48, buttonsWidth, buttonsHeight) ;
        continueGameRect = new Rect(Screen.width/2 + 10, ButtonsRect.y + 48, buttonsWidth, buttonsHeight) ;
        // No item is highlighted until the stick moves.
        controllerIndex = -1;
        // Debug builds add the Exit item and a completed game adds the Arena item, so the count is
        // 3, 4 or 5.
        if (Debug.isDebugBuild) {
            if (isGameComplete) {
                numberOfMenuItems = 5;
            } else {
                numberOfMenuItems = 4;
            }
        } else {
            if (isGameComplete) {
                numberOfMenuItems = 4;
            } else {
                numberOfMenuItems = 3;
            }
        }
    }
    /// <summary>
    /// Scene index picked in the test menu's level list; -1 until one is picked.
    /// </summary>
    public static int levelInt = -1;
    void Update ()
    {
        screenWidth = Screen.width ;
        screenHeight = Screen.height ;

        // Below 600 pixels the main buttons use the small style at height 36; nothing here
        // switches back if the screen grows.
        if (screenHeight < 600) {
            buttonStyle = "smallTextButton";
            buttonsHeight = 36;
        }

        float but = Input.GetAxis("Vertical")        ;

        isMouseKeyboard();

        // Chooses what the stick moves through: the main items, the language list, or the two
        // confirmation buttons, which use the horizontal axis.
        if(!languageController && !newGameCheck)
        {
            ControllerSupport(numberOfMenuItems, true);
        }
        else if(languageController)
        {
            ControllerSupport(Language.languageCount, true);
        }
        else if(newGameCheck && !languageController)
        {
            ControllerSupport(2, false);
        }

        if (Input.GetKeyDown(KeyCode.Escape))
            Application.Quit() ;
    }

    /// <summary>
    /// Moves controllerIndex one step per stick push and wraps at both ends; a negative axis goes
    /// to the next item and a positive one to the previous. With 3 items, index 2 pushed to the
    /// negative side becomes 0, and the starting -1 pushed to the positive side becomes 2.
    /// </summary>
    void ControllerSupport(int numberOfItems, bool vertical)
    {
        float but = 0f ;
        if(vertical)
            but = Input.GetAxis("Vertical");
        else
            but = Input.GetAxis("Horizontal");
        if(but != 0 && !controllerMoved)
        {
            // Hides the cursor while the stick drives the menu; isMouseKeyboard shows it again
            // when the mouse moves.
            Screen.showCursor = false;
            controllerMoved = true;
            if( but < 0f)
            {
                controllerIndex++;
                if (controllerIndex > numberOfItems - 1 )
                    controllerIndex = 0;

            }
            else if( but > 0f)
            {
                controllerIndex--;
            }

            if (controllerIndex < 0)
                controllerIndex = numberOfItems - 1;

        }

        // Letting go of the stick allows the next step.
        if (but == 0)
            controllerMoved = false;

        // GetKeyDown is true only on the frame the button goes down.
        aButtonDown = Input.GetKeyDown(KeyCode.Joystick1Button0);

    }

    /// <summary>
    /// Reads each menu label for the current language, so it must run again whenever
    /// Language.theLanguage changes; it writes languages[0] and [1], so at least two languages are
    /// needed.
    /// </summary>
    void SetWords()
    {
        continueWord = ReadMenuWords.ReadXML("Continue");
        newGameWord = ReadMenuWords.ReadXML("New Game");

        languageWord = ReadMenuWords.ReadXML("Language");
        languages[0] = ReadMenuWords.ReadXML("English");
        languages[1] = ReadMenuWords.ReadXML("Irish");
        
        yesWord = ReadMenuWords.ReadXML("Yes");
        noWord = ReadMenuWords.ReadXML("No");
        sureWord = ReadMenuWords.ReadXML("Are You Sure");

        levelLoaderWord = ReadMenuWords.ReadXML("Select Level");

        arenaWord = ReadMenuWords.ReadXML("Combat Arena");
    }

    /// <summary>
    /// Uses the highlight skin when the item matches controllerIndex; it must be called just before
    /// that item's button is drawn, because the skin stays set for later controls until changed.
    /// </summary>
    void HighlightMenuItem(int item)
    {
        if (controllerIndex == item)
        {
            GUI.skin = tempSkin;
        }
        else
            GUI.skin = mySkin;
    }
    
    void OnGUI ()
    {
        // Acts on an A press before drawing, so the chosen action takes effect on this pass.
        SelectMenuItem();

        GUI.depth = 1;

        GUI.skin = mySkin;

		if (newGameCheck)
		{
            // Both branches draw the same dialog; the second uses the fixed small height of 36 and
            // the small button style.
            if (Screen.height >= 600) {
                // The question sits one button height plus 10 pixels above the Yes and No row.
                GUI.Label (new Rect (0, (Screen.height - buttonsHeight) * newGameContinueYMul - buttonsHeight - 10, Screen.width, 48), sureWord);
                HighlightMenuItem (0);
                // Yes resets the save, fades the music, names the intro as the level to load and
                // loads the start scene.
                if (GUI.Button (new Rect (screenWidth / 4 - buttonsWidth / 2, (Screen.height - buttonsHeight) * newGameContinueYMul, buttonsWidth, buttonsHeight), yesWord)) {
                    saveGame.NewGame ();
                    MusicPlayer.BroadcastMessage ("FadeOut");
                    LevelSelector.levelString = "Intro_Intro_Beta";
                    Application.LoadLevel ("start");
                }
                HighlightMenuItem (1);
                if (GUI.Button (new Rect (screenWidth / 4 * 3 - buttonsWidth / 2, (screenHeight - buttonsHeight) * newGameContinueYMul, buttonsWidth, buttonsHeight), noWord)) {
                    newGameCheck = false;
                }
            } else {
                GUI.Label (new Rect (0, (Screen.height - 36) * newGameContinueYMul - 36 - 10, Screen.width, 48), sureWord);
                HighlightMenuItem (0);
                if (GUI.Button (new Rect (screenWidth / 4 - buttonsWidth / 2, (Screen.height - 36) * newGameContinueYMul, buttonsWidth, 36), yesWord, "smallTextButton")) {
                    saveGame.NewGame ();
                    MusicPlayer.BroadcastMessage ("FadeOut");
                    LevelSelector.levelString = "Intro_Intro_Beta";
                    Application.LoadLevel ("start");
                }
                HighlightMenuItem (1);
                if (GUI.Button (new Rect (screenWidth / 4 * 3 - buttonsWidth / 2, (screenHeight - 36) * newGameContinueYMul, buttonsWidth, 36), noWord, "smallTextButton")) {
                    newGameCheck = false;
                }
            }
		}

		if (!newGameCheck)
		{
            if(!languageController)
                HighlightMenuItem(1);
			// Clicking New Game sets newGameCheck, so the confirmation replaces the main buttons
			// on the next pass.
			newGameCheck = GUI.Button(new Rect(Screen.width/2 - buttonsWidth/2,Screen.height - 40 - (buttonsHeight * 2),buttonsWidth,buttonsHeight),
			              newGameWord,buttonStyle);

      
    		    
		      // Buttons stack upward from the bottom with 10-pixel gaps: with buttonsHeight 36 on
		      // a 560-high screen, Continue is at y 402, New Game at 448 and Arena at 494.
		      if (saveGameData.gameStarted) {
                if(!languageController && !isGameComplete)
                    HighlightMenuItem(0);
                if (GUI.Button(new Rect (screenWidth / 2 - buttonsWidth / 2, Screen.height - 50 - (buttonsHeight * 3),buttonsWidth,buttonsHeight),
                               continueWord,buttonStyle)) {
                    MusicPlayer.BroadcastMessage("FadeOut");
                    LevelSelector.levelString = saveGameData.levelToLoad;
                    Application.LoadLevel("start");
                }
              } else {
                // Without a started game, Continue is drawn greyed and disabled, then the GUI
                // state and colour are restored for the rest of the menu.
                GUI.skin = mySkin ;
                GUI.color = Color.grey;
                GUI.enabled = false;
          		  GUI.Button(new Rect (screenWidth/2 - buttonsWidth/2, Screen.height - 50 - (buttonsHeight * 3),buttonsWidth,buttonsHeight),
                     	continueWord) ;
                GUI.enabled = true;
                GUI.color = myColour;
              }
		
		if(!languageController && isGameComplete)
            HighlightMenuItem(2);
		// Arena is shown only once the game has been completed.
		if(isGameComplete)
          if (GUI.Button(new Rect (screenWidth/2 - buttonsWidth/2, Screen.height - 30 - (buttonsHeight),buttonsWidth,buttonsHeight),
                               arenaWord,buttonStyle)) {
                Application.LoadLevel("ArenaMenu");
              }
		}
        if (languageButton)
        {
            // The first language goes at y 10 and every later one at y 56, so the list lays out
            // two languages.
            for (int i = 0; i < languages.Length; i++)
            {
                HighlightMenuItem(i);
                // Clicking a language closes the list, makes it current and rereads the labels.
                whichLanguage[i] = GUI.Button(new Rect(Screen.width - 120, (i == 0 ? 10 : 56), 100, 36), languages[i],"smallTextButton");
                if (whichLanguage[i])
                {
                    languageButton = false;
                    Language.theLanguage = (Language.Languages)i;
					Debug.Log(Language.theLanguage.ToString()) ;
                    SetWords();
                }
            }
        }
        else
        {
            // The Language button's index follows Arena, so it is 3 when Arena is shown and 2
            // otherwise.
            if(!languageController && isGameComplete)
                HighlightMenuItem(3);
            else if (!languageController && !isGameComplete)
                HighlightMenuItem(2);
            // The Language button
            languageButton = GUI.Button(new Rect(Screen.width - 120, 10, 100, 36), languageWord,"smallTextButton");
        }
        

        // Exit comes after Language, at index 4 or 3.
        if (Debug.isDebugBuild)
        {
            if(isGameComplete)
                HighlightMenuItem(4);
            else if (!isGameComplete)
                HighlightMenuItem(3);

           if (GUI.Button(new Rect(Screen.width - 120, Screen.height - 46, 100, 36), "Exit", "smallTextButton"))
                Application.Quit();
        }

        if (Debug.isDebugBuild)
        {
            GUI.skin = mySkin ;
            // Debug-only level selector; the current language is written to the save file before
            // the LevelSelector scene loads.
            if (GUI.Button(new Rect((Screen.width - 100)*0.05f, (Screen.height - 36)*0.046875f, 100, 36), levelLoaderWord,"smallTextButton"))
            {
                saveGameData.language = Language.theLanguage ;
                SaveGame.SaveTheGame(saveGameData, "savegame.dat") ;
                MusicPlayer.BroadcastMessage("FadeOut");
                Application.LoadLevel("LevelSelector");
            }
        }
    }

    /// <summary>
    /// Turns an A press into the action for the highlighted item, given which panel is open. The
    /// branches are checked in order, and one index means different things by state: with the
    /// confirmation open, 0 is Yes and 1 is No; with the language list open, 0 is English and 1 is
    /// Irish.
    /// </summary>
    void SelectMenuItem()
    {
        if(aButtonDown)
        {
            // Continue acts only when the save holds a started game.
            if(controllerIndex == 0 && !newGameCheck && !languageButton && saveGameData.gameStarted)
            {
                    MusicPlayer.BroadcastMessage("FadeOut");
                    LevelSelector.levelString = saveGameData.levelToLoad;
                    Application.LoadLevel("start");
            }
            else if(controllerIndex == 1 && !newGameCheck && !languageButton)
            {
                newGameCheck = true;
            }
            else if(controllerIndex == 0 && newGameCheck && !languageButton)
            {
                newGameCheck = false;
                aButtonDown = false;
                saveGame.NewGame();
                MusicPlayer.BroadcastMessage("FadeOut");
                LevelSelector.levelString = "Intro_Intro_Beta";
              	Application.LoadLevel("start");
            }
            else if(controllerIndex == 1 && newGameCheck && !languageButton)
            {
                newGameCheck = false;
            }
            else if(controllerIndex == 2 && !newGameCheck && !languageButton && isGameComplete)
            {
                    Application.LoadLevel("ArenaMenu");
            }
            else if(((controllerIndex == 3 && !languageButton) && isGameComplete ||
                (controllerIndex == 2 && !languageButton) && !isGameComplete) )
            {
                // Opens the language list and moves the highlight to its first entry;
                // languageController then makes Update step through the languages.
                controllerIndex = 0;
                newGameCheck = false;
                languageButton = true ;
                languageController = true; 
                    
            }
            else if(controllerIndex == 0 && !newGameCheck && languageButton)
            {
                // After a language is picked, the highlight goes back to the Language button.
                controllerIndex = isGameComplete ? 3 : 2;
                newGameCheck = false;
                languageButton = false;
                languageController = false;
               // The language is set directly and the labels are reread; this branch does not
               // write it to the save file.
               Language.theLanguage = Language.Languages.English;
               SetWords();

            }
            else if(controllerIndex == 1 && !newGameCheck && languageButton)
            {
              	controllerIndex = isGameComplete ? 3 : 2;
                newGameCheck = false;
                languageButton = false;
                languageController = false;
               Language.theLanguage = Language.Languages.Irish;
              SetWords();

            }
            else if(((controllerIndex == 4 && !newGameCheck && !languageButton) && isGameComplete  ||
               (controllerIndex == 3 && !newGameCheck && !languageButton) && !isGameComplete ))
            {
                // Exit is at index 4 when Arena is shown and 3 otherwise.
                newGameCheck = false;
                languageButton = false;
                Application.Quit();
            }

        } 
        // Cleared on every call, so the repeated OnGUI calls within one frame act on a press only
        // once.
        aButtonDown = false;
     }

    /// <summary>
    /// Maps indices another way: New Game 1, Continue 2, Quit 3, Language 4, with 1 and 2 meaning
    /// Yes/No or English/Irish while those panels are open.
    /// </summary>
    void ControllerMenuNav()
    {

        if(aButtonDown && controllerIndex == 1 && !newGameCheck && !languageButton)
        {
            newGameCheck = true;
            aButtonDown = false;
            controllerIndex = 2;
        }
        else if (aButtonDown && controllerIndex == 2 && !newGameCheck && !languageButton)
        {
            aButtonDown = false;
            MusicPlayer.BroadcastMessage("FadeOut");
            LevelSelector.levelString = saveGameData.levelToLoad;
            Application.LoadLevel("start");
        }
        else if(aButtonDown && controllerIndex == 1 && newGameCheck && !languageButton)
        {
            newGameCheck = false;
            aButtonDown = false;
            saveGame.NewGame();
            MusicPlayer.BroadcastMessage("FadeOut");
            LevelSelector.levelString = "Intro_Intro_Beta";
            	Application.LoadLevel("start");
        }
        else if(aButtonDown && controllerIndex == 2 && newGameCheck && !languageButton)
        {
            newGameCheck = false;
            aButtonDown = false;
            newGameCheck = false;
        }
        else if(aButtonDown && controllerIndex == 4 && !languageButton)
        {
            controllerIndex = 1;
            aButtonDown = false;
            newGameCheck = false;
            languageButton = true ;
            languageController = true;
           
        }
        else if(aButtonDown && controllerIndex == 1 && !newGameCheck && languageButton)
        {

            aButtonDown = false;
            newGameCheck = false;
            languageButton = false;
            languageController = false;
            Language.theLanguage = Language.Languages.English;
            Debug.Log(Language.theLanguage.ToString());
            SetWords();
        }
        else if(aButtonDown && controllerIndex == 2 && !newGameCheck && languageButton)
        {
            aButtonDown = false;
            newGameCheck = false;
            languageButton = false;
            languageController = false;
            Language.theLanguage = Language.Languages.Irish;
            Debug.Log(Language.theLanguage.ToString());
            SetWords();
        }
        else if(aButtonDown && controllerIndex == 3 && !newGameCheck && !languageButton)
        {
            aButtonDown = false;
            newGameCheck = false;
            languageButton = false;
            Application.Quit();

        }
    
    }

	/// <summary>
	/// Draws a level list and item toggles only in scenes whose name starts with testMenu.
	/// </summary>
	void TestMenuStuff ()
    {
        if(Application.loadedLevelName.StartsWith("testMenu"))
        {
        // Draws the level list from the array created at startup 
       int buttonY = 40 ;
       int buttonX = 100 ;
        
        // One button per scene in the build, so scenes must hold at least Application.levelCount
        // names.
        for(int i = 0; i < Application.levelCount; i++)
        {
            if (GUI.Button(new Rect(buttonX,buttonY,150,20),scenes[i]))
            {
                    // The index goes into the static levelInt and the game is saved before the
                    // start scene loads.
                    levelInt = i ;
                    SaveTheGame();
                    Application.LoadLevel("start");
            }
                
            // Each column holds 18 buttons, 25 pixels apart; after index 17 the list starts again
            // at y 40 in a column 150 pixels to the right.
            if(i%18 == 17)
            {
                buttonX += 150 ; 
                buttonY = 40 ;
            }
            else
            {
                buttonY += 25 ;   
            }
        
        }

    }

        if(Application.loadedLevelName.StartsWith("testMenu"))
        {
            GUI.Label(new Rect(600, 50, 80, 20), "Cheats") ;
            sword = GUI.Toggle(new Rect(600, 70, 80, 20), sword, "Has Sword"); 
            // Ticking a box sets the inventory flag; unticking leaves the flag as it was.
            if(sword)
                Inventory.hasSword = true;
            hurley = GUI.Toggle(new Rect(600, 90, 80, 20), hurley, "Has Hurley"); 
            if(hurley)
                Inventory.hasHurley = true;
            argat = GUI.Toggle(new Rect(600, 110, 80, 20), argat, "Has Argat"); 
            if(argat)
                Inventory.hasArgat = true;
        }
    }

    /// <summary>
    /// Writes a fresh save marked as started: level and quest stages come from the loaded save,
    /// while items, health, objective, language and fairy circles come from the live static game
    /// state.
    /// </summary>
    void SaveTheGame()
    {
        SaveGame.SaveTheGame(new SaveGame.SaveGameData() { gameStarted = true, levelToLoad = saveGameData.levelToLoad,
                                                     Golem = (SaveGame.QuestStages) saveGameData.Golem.GetHashCode(),
                                                     CharsQuest = (SaveGame.QuestStages) saveGameData.CharsQuest.GetHashCode(),
                                                    KingsQuest = (SaveGame.QuestStages) saveGameData.KingsQuest.GetHashCode() ,
                                                    TalkToDruid = (SaveGame.QuestStages) saveGameData.TalkToDruid.GetHashCode() ,
                                                    Cliff = (SaveGame.QuestStages) saveGameData.Cliff.GetHashCode(),
                                                    CliffTimeTrial = (SaveGame.QuestStages) saveGameData.CliffTimeTrial.GetHashCode(), 
                                                    bestTimeInTimeTrial = saveGameData.bestTimeInTimeTrial,
                                                    OldGate = (SaveGame.QuestStages) saveGameData.OldGate.GetHashCode() ,
                                                    GlyphPuzzle = (SaveGame.QuestStages) saveGameData.GlyphPuzzle.GetHashCode(), 
                                                    SteamDoor = (SaveGame.QuestStages) saveGameData.SteamDoor.GetHashCode(), 
                                                    CropQuest = (SaveGame.QuestStages) saveGameData.CropQuest.GetHashCode(),
                                                    Mainhall = (SaveGame.QuestStages) saveGameData.Mainhall.GetHashCode(),
                                                    ElderHall = (SaveGame.QuestStages) saveGameData.ElderHall.GetHashCode(),
                                                    ElderRD = (SaveGame.QuestStages) saveGameData.ElderRD.GetHashCode(), 
                                                    hasSword = Inventory.hasSword, 
                                                    hasHurley = Inventory.hasHurley, 
                                                    hasArgat = Inventory.hasArgat, 
                                                    heartPieces = Inventory.heartPieces, 
                                                    faeryFound = Inventory.faeryFound, 
                                                    oghamsFound = Inventory.oghamsFound, 
                                                    objective = Inventory.objectiveNo, 
                                                    language = Language.theLanguage,
                                                    health = HealthLevel.kuHealth, 
                                                    maxHealth = HealthLevel.maxHealth,
                                                    fairyCirlcesFound = FairyCircle.circlesFound }, "savegame.dat");        
    } 



	/// <summary>
	/// Returns an empty array, so SaveNames writes no lines.
	/// </summary>
	private static string[] ReadNames ()
    {
        List<string> arrL = new List<string>() ;
        return arrL.ToArray();
    }

    /// <summary>
    /// Rewrites Resources/scenenames.txt under the data folder with the names from ReadNames after
    /// waiting until FileInUse reports the file free; FileMode.Create truncates any old content.
    /// </summary>
    public void SaveNames()
    {
        string relativepath = "Resources/scenenames.txt" ;
        
        string path = (Path.Combine (Application.dataPath, relativepath));
        // Loops, logging each time, until the file can be opened.
        while (FileInUse(path))
        {                Debug.Log ("File is in use");}
        Debug.Log ("File is not in use");
        using(FileStream fs =  new FileStream(path,FileMode.Create))
        {
            using(StreamWriter sw = new StreamWriter(fs))
            {
                try
                {      Debug.Log ("Saving");
                      scenes = ReadNames() ;
                      for(int i = 0; i < scenes.Length; i++)
                      {
                           sw.WriteLine(scenes[i]);
                      }
                }
                catch(System.IO.EndOfStreamException e) 
                {
                    Debug.Log("{0} caught and ignored. Using default values." +  e.Message );
                }
                finally
                {
                    sw.Close();
                }
            }
            fs.Dispose();
        }
    }
    
    /// <summary>
    /// Loads the scenenames text asset from Resources and returns its lines in order, one scene
    /// name per line.
    /// </summary>
    private string[] LoadNames()
    {
        StringReader reader = null ;  
        List<string> arrL = new List<string> ();
        TextAsset _outText  = (TextAsset)Resources.Load("scenenames", typeof(TextAsset));
        reader = new StringReader(_outText.text);
        
        if(reader == null)
        {
            Debug.Log("scenenames.txt not found or not readable" );
        } 
        else 
        {
            string str;
            while ((str = reader.ReadLine()) != null)
            {
                arrL.Add(str);
            }
        }
        
        return arrL.ToArray();
    }
    
    /// <summary>
    /// Counts the file as busy only when opening it throws an IOException; a successful open
    /// returns false. OpenOrCreate makes the file if it is missing.
    /// </summary>
    static bool FileInUse(string path) {
        try
        {
            using(FileStream fs = new FileStream(path,FileMode.OpenOrCreate))
            {
                if(fs.CanWrite) {
                        return false ;
                } else { 
                    return false ;
                }
            }
        }
        catch (IOException e)
        {
            Debug.Log(e.ToString());
            return true;
        }
    }

    /// <summary>
    /// Any mouse movement drops the controller highlight and shows the cursor, so mouse and stick
    /// can take turns.
    /// </summary>
    void isMouseKeyboard()
    {
        if(Input.GetAxis("Mouse X") != 0 || Input.GetAxis("Mouse Y") != 0)
        {
            controllerIndex = -1;
            Screen.showCursor = true;
        }
    }

}
