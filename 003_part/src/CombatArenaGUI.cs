/*
 * Draws the combat arena's HUD, pause menu and game-over screens, and keeps IsPaused.isPaused and
 * Hero.heroIsActive in step with whether a menu is open. Each frame Update reads keyboard,
 * joystick and mouse: Escape or joystick button 7 toggles the menu, the vertical axis moves a
 * highlighted item, button 0 activates it, and mouse movement clears the highlight. Update also
 * starts a two-second "arena unlocked" banner once the WaveManager reaches wave 11. OnGUI picks a
 * screen from heroDead, menuOpen and submitted. Score upload goes out through
 * BroadcastMessage("postScore") and is answered through the Submitted and ErrorSubmitting
 * callbacks.
 */
using UnityEngine;
using System.Collections;

public class CombatArenaGUI : MonoBehaviour {
    /// <summary>
    /// Joystick-highlighted menu item: 0 Restart, 1 Arena Menu, 2 Main Menu; -1 means no highlight
    /// and is set whenever the mouse moves.
    /// </summary>
    public int controllerIndex = -1;

    /// <summary>
    /// Set by HeroDead; once true, neither Escape nor joystick button 7 can close the menu.
    /// </summary>
    private bool heroDead;
    public Texture2D openMenu;
    public Texture2D closeMenu;
    public Texture2D combatArenaUnlocked;
    private bool showUnlock;
    /// <summary>
    /// Keeps the banner to one showing, since currentWave stays at 11 or more on every later frame.
    /// </summary>
    private bool unlockShown;
    private bool showWave;
    private bool menuOpen;
    /// <summary>
    /// Screen size taken once in Start; the score form and HUD labels lay out against it, while
    /// menu buttons read Screen each frame.
    /// </summary>
    private Vector2 screen;
    private WaveManager waveManager;
    public GUISkin mySkin;
    public GUISkin tempSkin;
    private int lineHeight = 24;
    /// <summary>
    /// Banner size as a fraction of screen height; it grows by Time.deltaTime per frame until it
    /// passes 0.5, and StopShowUnlock resets it to 0.
    /// </summary>
    private float unlockScale;

    /// <summary>
    /// Edge latch so one stick push moves the highlight one step; it clears only when the axis
    /// reads exactly 0.
    /// </summary>
    private bool controllerMoved;

    /// <summary>
    /// True only on the frame joystick button 0 goes down; SelectMenuItem reads it later in the
    /// same Update.
    /// </summary>
    private bool aButtonDown;

    /// <summary>
    /// Set by Submitted and cleared by ErrorSubmitting; OnGUI uses it to switch from the name form
    /// to the end menu.
    /// </summary>
    private bool submitted;

    // Use this for initialization
    void Start () {
        screen = new Vector2(Screen.width, Screen.height);
        heroDead = false;
        showUnlock = false;
        waveManager = GetComponent<WaveManager>();
    }
	
	// Update is called once per frame
	void Update () {
        // At wave 11 the banner is shown and a coroutine is started to hide it; unlockShown stops
        // the coroutine from being restarted on each later frame.
        if (this.GetComponent<WaveManager>().currentWave >= 11)
        {
            if(!unlockShown)
            {
                showUnlock = true;
                StartCoroutine("StopShowUnlock");
                unlockShown = true;
            }
		}
        if(showUnlock)
        {
            if(unlockScale < 0.5f)
            {
                unlockScale += Time.deltaTime;
                // While the banner grows, the game stays paused and the hero inactive;
                // StopShowUnlock releases both.
                IsPaused.isPaused = true;
                Hero.heroIsActive = false;
            }
        }
        
        // ControllerSupport must run first so that aButtonDown and the index are current when
        // SelectMenuItem acts on them; isMouseKeyboard then clears the index if the mouse moved.
        ControllerSupport( 3 );
        SelectMenuItem();
        isMouseKeyboard();

        Controls();
	}

    private void Controls()
    {
        // The closing branch is skipped after death, so Escape cannot dismiss the game-over
        // screen.
        if(Input.GetKeyDown(KeyCode.Escape) && menuOpen == false)
        {
            menuOpen = true;
            IsPaused.isPaused = true;
            Hero.heroIsActive = false;
        }
        else if(Input.GetKeyDown(KeyCode.Escape) && menuOpen == true && !heroDead)
        {
            menuOpen = false;
            IsPaused.isPaused = false;
            Hero.heroIsActive = true;
        }
    }

    /// <summary>
    /// Reached by a message from CombatArenaMarker.CombatArenaDie; opening the menu while submitted
    /// is false makes OnGUI show the name form.
    /// </summary>
    public void HeroDead()
    {
        heroDead = true;
        menuOpen = true;
        IsPaused.isPaused = true;
    }

    private string PlayerName = "Enter your name";
    public string btnText = "Submit";
    /// <summary>
    /// Lays out five 36-pixel rows centred vertically: title in rows 0–1, score and wave in row 2,
    /// a prompt in row 3, and the name field and button in row 4.
    /// </summary>
    void EnterScore()
    {
        float rowHeight = 36f;
        GUI.BeginGroup(new Rect(0, screen.y/2 - (rowHeight * 5)/2, screen.x, rowHeight * 5));

        GUI.color = new Color(0.941f, 0.168f, 0.035f, 1);
        GUI.Label(new Rect(0, 0, screen.x, rowHeight * 2), "GAME OVER" );
        GUI.color = new Color(1, 1, 1, 1);
        GUI.Label(new Rect(0, rowHeight * 2, screen.x, rowHeight), "Score: " + waveManager.highScore + "  Wave: " + waveManager.currentWave, "smallText");

        GUI.Label(new Rect(0, rowHeight * 3, screen.x, rowHeight), "Submit your score:", "smallText");

        // The field is 20% of the screen wide and is shifted left by two-thirds of its width so
        // that field and button sit near the centre; e.g. screen.x 1200 gives width 240 at x 440,
        // with the button at 690 and 80 wide.
        Rect txtFieldRect = new Rect(screen.x / 2 - (screen.x * 0.2f) / 3* 4 / 2, rowHeight * 4, (screen.x * 0.2f), rowHeight);

        GUI.SetNextControlName("PlayerNameField");
        PlayerName = GUI.TextField(txtFieldRect, PlayerName, 100);

        // While any key is held, keyboard focus goes to the name field so typing lands in it.
        if (Input.anyKey)
        {
            GUI.FocusControl("PlayerNameField");
        }

        if(!submitted)
        {
            float buttonWidth = txtFieldRect.width / 3;
            if (GUI.Button(new Rect(txtFieldRect.x + txtFieldRect.width + 10, rowHeight * 4, buttonWidth, rowHeight), btnText, "smallTextButton"))
            {
                // The placeholder and an empty name are refused; otherwise name, high score and
                // game id go to any postScore receiver on this object or its children.
                if (PlayerName != "Enter your name" && submitted == false && PlayerName.Length > 0)
                {
                    btnText = "Submitting...";
                    string[] info = { PlayerName, waveManager.highScore.ToString(), waveManager.gameId };
                    BroadcastMessage("postScore", info);
                }
                else
                {
                    btnText = "Enter a name!";
                }
            }
        }

        GUI.EndGroup();
    }

    /// <summary>
    /// Message callback after a failed upload; the form stays and its button offers a retry.
    /// </summary>
    public void ErrorSubmitting()
    {
        submitted = false;
        btnText = "Try again";
    }

    /// <summary>
    /// Message callback after a successful upload; OnGUI then shows the end menu instead of the
    /// form.
    /// </summary>
    public void Submitted()
    {
        submitted = true;
        btnText = "Submitted";
    }

    /// <summary>
    /// Order of screens: end menu after death and submission, name form after death before
    /// submission, otherwise HUD or pause menu. Each menu screen also draws a disabled grey button
    /// reaching 50 pixels past every screen edge.
    /// </summary>
    void OnGUI()
    {
        GUI.skin = mySkin;

        if (heroDead && submitted)
        {
            Menu();

            GUI.depth = 1;
            GUI.color = Color.grey;
            GUI.backgroundColor = Color.grey;
            GUI.enabled = false;
            GUI.Button(new Rect(-50, -50, Screen.width + 100, Screen.height + 100), string.Empty);
        }
        else if (heroDead && menuOpen && !submitted)
        {
            EnterScore();

            GUI.depth = 1;
            GUI.color = Color.grey;
            GUI.backgroundColor = Color.grey;
            GUI.enabled = false;
            GUI.Button(new Rect(-50, -50, Screen.width + 100, Screen.height + 100), string.Empty);
        }
        else
        {
            if (!menuOpen)
            {
                // The open button sits 5% of (width − 100) past the left edge, and the close
                // button uses 2%.
                if (GUI.Button(new Rect((Screen.width - 100) * -0.05f, (Screen.height - 100) * 0.5f, 100, 100), openMenu, "textureButton"))
                {
                    menuOpen = true;
                    IsPaused.isPaused = true;
                    Hero.heroIsActive = false;
                }
                GUI.Label(new Rect(10, screen.y - lineHeight, screen.x / 3, lineHeight), "High Score " + waveManager.highScore, "smallText2");
                // The best score comes from the static table indexed by the current arena, so
                // currentArena must lie within its four entries.
                GUI.Label(new Rect(10, screen.y - lineHeight * 2, screen.x / 3, lineHeight), "Best High Score " + CombatArenaHighScore.arenas[waveManager.currentArena].highScore, "smallText2");
                GUI.Label(new Rect(10, screen.y - lineHeight * 3, screen.x / 3, lineHeight), "Wave " + waveManager.currentWave, "smallText2");
            }
            else // Menu is open
            {
                GUI.depth = 0;
                Menu();

                if (GUI.Button(new Rect((Screen.width - 100) * -0.02f, (Screen.height - 100) * 0.5f, 100, 100), closeMenu, "textureButton"))
                {
                    menuOpen = false;
                    IsPaused.isPaused = false;
                    Hero.heroIsActive = true;
                }
                GUI.depth = 1;
                GUI.color = Color.grey;
                GUI.backgroundColor = Color.grey;
                GUI.enabled = false;
                GUI.Button(new Rect(-50, -50, Screen.width + 100, Screen.height + 100), string.Empty);
            }

            if(showUnlock)
            {
                // The banner is a centred square of side Screen.height × unlockScale; e.g. height
                // 800 and scale 0.5 give 400 pixels at y 200.
                float unlockSize = Screen.height * unlockScale;
                GUI.Label(new Rect((( Screen.width - unlockSize) * 0.5f), (( Screen.height - unlockSize ) * 0.5f), unlockSize, unlockSize), combatArenaUnlocked);
            }

            if (showWave)
            {
                GUI.Label(new Rect(Screen.width * 0.5f, Screen.height * 0.5f, Screen.height * 0.15f, Screen.height * 0.15f), "Wave " + waveManager.currentWave, "smallText");
            }
        }
    }

    /// <summary>
    /// Three buttons at 38%, 50% and 62% of (height − 50). HighlightMenuItem swaps in tempSkin
    /// before the selected one, and the closing reset to mySkin keeps later controls unhighlighted.
    /// Each choice loads a scene and clears the pause flag.
    /// </summary>
    void Menu()
    {
        float textSlot = Screen.height * 0.08f;
        HighlightMenuItem(0);
        if (GUI.Button(new Rect((Screen.width - 100) * 0.5f, (Screen.height - 50) * 0.38f, 100, textSlot), "Restart", "smallTextButton"))
        {
            Application.LoadLevel(Application.loadedLevelName);
            IsPaused.isPaused = false;
        }
        HighlightMenuItem(1);
        if (GUI.Button(new Rect((Screen.width - 100) * 0.5f, (Screen.height - 50) * 0.50f, 100, textSlot), "Arena Menu", "smallTextButton"))
        {
            Application.LoadLevel("ArenaMenu");
            IsPaused.isPaused = false;
        }
        HighlightMenuItem(2);
        if (GUI.Button(new Rect((Screen.width - 100) * 0.5f, (Screen.height - 50) * 0.62f, 100, textSlot), "Main Menu", "smallTextButton"))
        {
            Application.LoadLevel("StartMenu");
            IsPaused.isPaused = false;
        }

        GUI.skin = mySkin;
    }

    /// <summary>
    /// GUI.skin affects only controls drawn after it is set, so this call must come directly before
    /// the button it styles.
    /// </summary>
    void HighlightMenuItem(int item)
    {
        if (controllerIndex == item)
            GUI.skin = tempSkin;
        else
            GUI.skin = mySkin;
    }

    /// <summary>
    /// Joystick counterpart of the Menu buttons. Button 0 runs the action of the highlighted index,
    /// does nothing at -1, and the press is consumed.
    /// </summary>
    void SelectMenuItem()
    {
        if (menuOpen)
        {
            if (aButtonDown)
            {
                if (controllerIndex == 0)
                {
                    Application.LoadLevel(Application.loadedLevelName);
                    IsPaused.isPaused = false;
                }
                else if (controllerIndex == 1)
                {
                    Application.LoadLevel("ArenaMenu");
                    IsPaused.isPaused = false;
                }
                else if (controllerIndex == 2)
                {
                    Application.LoadLevel("StartMenu");
                    IsPaused.isPaused = false;
                }
                aButtonDown = false;
            }
        }
    }

    /// <summary>
    /// Two seconds after it starts, this hides the banner and unpauses the game and the hero.
    /// </summary>
    private IEnumerator StopShowUnlock()
    {
        yield return new WaitForSeconds(2.0f);
        unlockScale = 0;
        unlockShown = true;
        showUnlock = false;
        IsPaused.isPaused = false;
        Hero.heroIsActive = true;
    }

    /// <summary>
    /// Down increments the index and up decrements it, wrapping over 0..numberOfItems−1. With 3
    /// items, down from 2 gives 0 and up from 0 gives 2. From -1, down gives 0 and up gives -2,
    /// which wraps to 2.
    /// </summary>
    void ControllerSupport(int numberOfItems)
    {
        aButtonDown = Input.GetKeyDown(KeyCode.Joystick1Button0);

        if(Input.GetKeyDown(KeyCode.Joystick1Button7) && menuOpen == false)
        {
            menuOpen = true;
            IsPaused.isPaused = true;
            Hero.heroIsActive = false;
        }
        else if(Input.GetKeyDown(KeyCode.Joystick1Button7) && menuOpen == true && !heroDead)
        {
            menuOpen = false;
            IsPaused.isPaused = false;
            Hero.heroIsActive = true;
        }

        float v = Input.GetAxis("Vertical");
        if (v != 0)
        {
            if (!controllerMoved)
            {
                controllerMoved = true;
                if (v < 0)
                {
                     controllerIndex++;
                     if (controllerIndex > numberOfItems - 1)
                         controllerIndex = 0;
                }
                else if (v > 0)
                {
                    controllerIndex--;
                  
                }
                if (controllerIndex < 0)
                    controllerIndex = numberOfItems - 1;
            }
        }
        if (v == 0)
            controllerMoved = false;
    }

    /// <summary>
    /// Any mouse motion drops the joystick highlight, so all buttons return to the normal skin.
    /// </summary>
    void isMouseKeyboard()
    {
        if (Input.GetAxis("Mouse X") != 0 || Input.GetAxis("Mouse Y") != 0)
            controllerIndex = -1;
    }
}
