/*
 * Shows a menu for choosing one of four arenas, plus a high-score table for each, and drives it by
 * mouse or by joystick. Start lays out four panels from the screen size and reads completion flags
 * from CombatArenaHighScore. Start also broadcasts one score request per arena; PlayerScores files
 * each reply into that arena's name and score arrays. Update turns stick and button input into
 * controllerIndex and acts on the A button. OnGUI draws either the arena panels or the table for
 * showLevelScore, and HighlightMenuItem swaps skins so the item matching controllerIndex stands
 * out.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class ArenaMenu : MonoBehaviour {

	public Texture2D arena1Tex;
	public Texture2D arena2Tex;
	public Texture2D arena3Tex;
	public Texture2D arena4Tex;
	public Texture2D star;
	
	public bool arena1Completed;
	public bool arena2Completed;
	public bool arena3Completed = false;

	public GUISkin mySkin;
	public GUISkin tempSkin;
	/// <summary>
	/// Side length of each square arena button, set in Start from the screen size.
	/// </summary>
	private float buttonSize;
	private float starSize;
	/// <summary>
	/// Screen size captured once in Start; layout does not follow later resolution changes.
	/// </summary>
	private Vector2 screen;
	public bool controllerMoved = false;
	public bool aButtonDown = false;
	public bool showHighScores = false;
	private bool showGUI = false;
	/// <summary>
	/// Selected item: 0 is Main Menu, 1–4 are the arena buttons, 5–8 are their High Scores buttons,
	/// and -1 means the mouse is in use and nothing is highlighted.
	/// </summary>
	public int controllerIndex = 0;
	/// <summary>
	/// Number of horizontally reachable indices (0..n-1). It is 2 with nothing completed and grows
	/// by one per completed arena, up to 5.
	/// </summary>
	public int numberOfMenuItems;
	public int showLevelScore = 1;
	private float lineHeight = 30f;
	private int scoreListCount = 0;
	
	/// <summary>
	/// Start as empty arrays so PrintScores draws no rows before scores arrive. The matching scores
	/// arrays stay null until then.
	/// </summary>
	private string[] names1 = new string[0];
	private string[] names2 = new string[0];
	private string[] names3 = new string[0];
	private string[] names4 = new string[0];

	private string[] scores1;
	private string[] scores2;
	private string[] scores3;
	private string[] scores4;

	private Rect Rect1;
	private Rect Rect2;
	private Rect Rect3;
	private Rect Rect4;
	
	public float xMulLeft = .29f;
	public float yMulTop = .42f;
	public float xMulRight = .54f;
	public float yMulBottom = .84f;
	
	public List<string> names = new List<string>();
	public List<string> scores = new List<string>();

	/// <summary>
	/// Computes panel layout, loads saved progress, requests scores and sets how far the stick can
	/// move.
	/// </summary>
	void Start () {
		screen = new Vector2(Screen.width, Screen.height);
		// Short screens get four panels in one row. For 1024x768: buttonSize = (1024-50)/4 =
		// 243.5, and panels sit at x = 10, 263.5, 517, 770.5 with 10-pixel gaps. Each is
		// vertically centred at y = 384 - (243.5+90)/2 = 217.25.
		if (screen.y < 800f)  {
			buttonSize = (screen.x - 50) / 4;
			Rect1 = new Rect(10, screen.y / 2 - (buttonSize + lineHeight * 3) / 2, buttonSize, buttonSize + (lineHeight * 3));
			Rect2 = new Rect(10 + buttonSize + 10, screen.y / 2 - (buttonSize + lineHeight * 3) / 2, buttonSize, buttonSize + (lineHeight * 3));
			Rect3 = new Rect(30 + buttonSize * 2, screen.y / 2 - (buttonSize + lineHeight * 3) / 2, buttonSize, buttonSize+ (lineHeight * 3));
			Rect4 = new Rect(40 + buttonSize * 3, screen.y / 2 - (buttonSize + lineHeight * 3) / 2, buttonSize, buttonSize+ (lineHeight * 3));
		} else {
			// Taller screens get a 2x2 grid. For 1920x1080: buttonSize = 540-96 = 444, so the
			// columns start at 640-222 = 418 and 1280-222 = 1058. The rows start at y = 15 and
			// 555.
			buttonSize = screen.y / 2 - 96;
			Rect1 = new Rect((screen.x / 3) - buttonSize / 2, lineHeight / 2, screen.x / 3, buttonSize + (lineHeight * 3));
			Rect2 = new Rect(((screen.x / 6) * 4) - buttonSize / 2, lineHeight / 2, screen.x / 3, buttonSize + (lineHeight * 3));
			Rect3 = new Rect((screen.x / 3) - buttonSize / 2, screen.y / 2 + lineHeight / 2, screen.x / 3, buttonSize+ (lineHeight * 3));
			Rect4 = new Rect(((screen.x / 6) * 4) - buttonSize / 2, screen.y / 2 + lineHeight / 2, screen.x / 3, buttonSize+ (lineHeight * 3));
		}
		starSize = 24;
		CombatArenaHighScore.InitialiseFile(false);
		CombatArenaHighScore.LoadHighScores();

		// Sent to this object and its children, one call per arena ID. Each 10-character ID must
		// match one of the IDs PlayerScores compares against.
		BroadcastMessage ("GetScores", "06f63acd58");
		BroadcastMessage ("GetScores", "faa805c947");
		BroadcastMessage ("GetScores", "20e512758f");
		BroadcastMessage ("GetScores", "c29c3ee021");
		
		// Only the first three arenas' flags are read; each one unlocks the arena after it.
		arena1Completed = CombatArenaHighScore.arenas[0].completed;
		arena2Completed = CombatArenaHighScore.arenas[1].completed;
		arena3Completed = CombatArenaHighScore.arenas[2].completed;

		if (arena3Completed == true) {
			numberOfMenuItems = 5;
		} else 
			if (arena2Completed == true) {
				numberOfMenuItems = 4;
			} else
				if (arena1Completed == true) {
					numberOfMenuItems = 3;
				} else
					numberOfMenuItems = 2;

	}

	/// <summary>
	/// Expects the first 10 characters to be an arena ID and the rest to be XML. Each player
	/// element must carry a username attribute, and its first child must carry a score attribute; a
	/// missing one throws. The shared names and scores lists are cleared and refilled on every
	/// call. ToArray copies them, so each arena keeps its own snapshot. An unrecognised ID updates
	/// no arena.
	/// </summary>
	public void PlayerScores(string scoreListString) {
		Debug.Log(scoreListString);
		string sceneName = scoreListString.Substring(0,10);
		scoreListString = scoreListString.Remove(0,10);
		Debug.Log(scoreListString);
		XmlDocument scoreListDoc = new XmlDocument();
		scoreListDoc.LoadXml(scoreListString);
		XmlNodeList scoreList = scoreListDoc.GetElementsByTagName("player");
		names.RemoveRange(0, names.Count);
		scores.RemoveRange(0, scores.Count);
		foreach (XmlNode node in scoreList) {
			Debug.Log(node.Attributes["username"].Value.ToString());
			names.Add(node.Attributes["username"].Value.ToString());
			scores.Add(node.FirstChild.Attributes["score"].Value.ToString());
		}
		
		if (sceneName == "06f63acd58") {
			names1 = names.ToArray();
			scores1 = scores.ToArray();
		}
		if (sceneName == "faa805c947") {
			names2 = names.ToArray();
			scores2 = scores.ToArray();
		}
		if (sceneName == "20e512758f") {
			names3 = names.ToArray();
			scores3 = scores.ToArray();
		}
		if (sceneName == "c29c3ee021") {
			names4 = names.ToArray();
			scores4 = scores.ToArray();
		}

		scoreListCount ++;
		if (scoreListCount >= 4) {
			showGUI = true;
		}
	}

	/// <summary>
	/// Joystick handling runs only while a controller is connected. Mouse movement, checked last,
	/// overrides any stick selection for that frame.
	/// </summary>
	void Update () {
		if (Input.GetJoystickNames().Length > 0) {
			ControllerSupport(numberOfMenuItems, false);
			VerticalSelect(numberOfMenuItems);
		}
		SelectMenuItem();
		isMouseKeyboard();
	}

	/// <summary>
	/// One screen is drawn at a time: either the high-score table or the arena menu.
	/// </summary>
	void OnGUI () {
		GUI.skin = mySkin;

		if (showHighScores == true) {
		ShowHighScores(showLevelScore);
		} else

		if (showHighScores == false) {

			BackToMainMenu();


			DebugStuff();
			
			ArenaSelection();




		}


	}

	void BackToMainMenu() {

		HighlightMenuItem(0);
		GUI.color = Color.white;
		// The label button's skin may have been swapped by HighlightMenuItem, so the default skin
		// is restored right after.
		if( GUI.Button( new Rect(10, screen.y - 85, screen.x / 6, 75), "<< Main Menu", (GUIStyle)"SmallTextButton")) {
			Application.LoadLevel("StartMenu");
		}
		GUI.skin = mySkin;
		GUI.color = Color.white;
	}

	/// <summary>
	/// Each group's coordinates are relative to its panel. The star count (1–4) marks the arena
	/// number, and the High Scores button sits centred below the square image.
	/// </summary>
	void ArenaSelection() {
		GUI.BeginGroup( Rect1);
			GUI.Label( new Rect(0, 0, starSize, starSize), star);
			HighlightMenuItem(5);
			if( GUI.Button( new Rect( buttonSize/ 2 - 50, starSize + buttonSize, 100, lineHeight * 2), "High Scores", (GUIStyle)"SmallTextButton")) {
				showLevelScore = 1;
				showHighScores = true;
			}
			GUI.skin = mySkin;
			
			HighlightMenuItem(1);
			if( GUI.Button( new Rect(0, starSize, buttonSize, buttonSize), arena1Tex)) {
				Application.LoadLevel("Arena1");
			}
			GUI.skin = mySkin;
			GUI.color = Color.white;
			// Turning GUI.enabled off and greying out here applies to every control drawn after
			// it. The next arena's panel is therefore unclickable until this arena is completed.
			if (arena1Completed == false) {
				GUI.color = Color.grey;
				GUI.enabled = false;
			}
		GUI.EndGroup();



		GUI.BeginGroup( Rect2);
			GUI.Label( new Rect(0, 0, starSize, starSize), star);
			GUI.Label( new Rect(starSize + 10, 0, starSize, starSize), star);
			HighlightMenuItem(6);
			if( GUI.Button( new Rect( buttonSize/ 2 - 50, starSize + buttonSize, 100, lineHeight * 2), "High Scores", (GUIStyle)"SmallTextButton")) {
				showLevelScore = 2;
				showHighScores = true;
			}
			GUI.skin = mySkin;
			
			HighlightMenuItem(2);
			if( GUI.Button( new Rect(0, starSize, buttonSize, buttonSize), arena2Tex)) {
				Application.LoadLevel("Arena2");
			}
			GUI.skin = mySkin;
			GUI.color = Color.white;
			if (arena2Completed == false) {
				GUI.color = Color.grey;
				GUI.enabled = false;
			}
		GUI.EndGroup();
		
		
		GUI.BeginGroup( Rect3);
			GUI.Label( new Rect(0, 0, starSize, starSize), star);
			GUI.Label( new Rect(starSize + 10, 0, starSize, starSize), star);
			GUI.Label( new Rect(starSize * 2 + 20, 0, starSize, starSize), star);
			HighlightMenuItem(7);
			if( GUI.Button( new Rect( buttonSize/ 2 - 50, starSize + buttonSize, 100, lineHeight * 2), "High Scores", (GUIStyle)"SmallTextButton")) {
				showLevelScore = 3;
				showHighScores = true;
			}
			GUI.skin = mySkin;
			
			HighlightMenuItem(3);
			if( GUI.Button( new Rect(0, starSize, buttonSize, buttonSize), arena3Tex)) {
				Application.LoadLevel("Arena3");
			}
			GUI.skin = mySkin;
			GUI.color = Color.white;
			if (arena3Completed == false) {
				GUI.color = Color.grey;
				GUI.enabled = false;
			}
		GUI.EndGroup();




		GUI.BeginGroup( Rect4);
		GUI.Label( new Rect(0, 0, starSize, starSize), star);
		GUI.Label( new Rect(starSize + 10, 0, starSize, starSize), star);
		GUI.Label( new Rect(starSize * 2 + 20, 0, starSize, starSize), star);
		GUI.Label( new Rect(starSize * 3 + 30, 0, starSize, starSize), star);
		HighlightMenuItem(8);
		if( GUI.Button( new Rect( buttonSize/ 2 - 50, starSize + buttonSize, 100, lineHeight * 2), "High Scores", (GUIStyle)"SmallTextButton")) {
			showLevelScore = 4;
			showHighScores = true;
		}
		GUI.skin = mySkin;
		
		HighlightMenuItem(4);
		if( GUI.Button( new Rect(0, starSize, buttonSize, buttonSize), arena4Tex)) {
			Application.LoadLevel("Arena4");
		}
		GUI.skin = mySkin;
		GUI.color = Color.white;
		GUI.EndGroup();
	}

	/// <summary>
	/// Has no effect without a connected joystick. In that case the skin set by the caller stays as
	/// it is.
	/// </summary>
	void HighlightMenuItem(int item) {
		if (Input.GetJoystickNames().Length > 0) {
			if (controllerIndex == item) {
				GUI.skin = tempSkin;
			}	else {
				GUI.skin = mySkin;
			}
		}
	}

	/// <summary>
	/// aButtonDown is set only by the joystick routines, so this reacts only to controller button
	/// 0. It is cleared after one use so a press acts once; index -1 matches no branch.
	/// </summary>
	void SelectMenuItem() {
		if (aButtonDown) {
			if (controllerIndex == 1) {
				Application.LoadLevel("Arena1");
			} else 
			if (controllerIndex == 2) {
				Application.LoadLevel("Arena2");
			} else
			if (controllerIndex == 3) {
				Application.LoadLevel("Arena3");
			} else
			if (controllerIndex == 4) {
				Application.LoadLevel("Arena4");
			} else
			if (controllerIndex == 0) {
				Application.LoadLevel("StartMenu");
			} else
			if (controllerIndex == 5) {
				ShowLevelScores(1);
			} else
			if (controllerIndex == 6) {
				ShowLevelScores(2);
			} else
			if (controllerIndex == 7) {
				ShowLevelScores(3);
			} else
			if (controllerIndex == 8) {
				ShowLevelScores(4);
			}
			aButtonDown = false;
		}
	}

	void ShowLevelScores(int level) {
		showLevelScore = level;
		showHighScores = true;
	}

	/// <summary>
	/// Moves the selection along the row. The horizontal axis is negated, so pushing right
	/// (positive) increments the index. The index wraps at both ends; with n = 3, index 2 goes to 0
	/// and 0 goes to 2. controllerMoved makes a held stick count as one step.
	/// </summary>
	void ControllerSupport(int numberOfItems, bool vertical) {
		float controllerInput;
		if (vertical) {
			controllerInput = Input.GetAxis("Vertical");
		} else {
			controllerInput = -Input.GetAxis("Horizontal");
		}
		if (controllerInput != 0 && controllerMoved == false) {
				controllerMoved = true;
				if (controllerInput < 0) {
					controllerIndex ++;
					if (controllerIndex > numberOfItems - 1) {
					controllerIndex = 0;
					}
				} else
					if (controllerInput > 0) {
					controllerIndex --;
					if (controllerIndex < 0) {
					controllerIndex = numberOfItems - 1;
					}
				}   
			}
		if (controllerInput == 0) {
			controllerMoved = false;
		}
		aButtonDown = Input.GetKeyDown(KeyCode.Joystick1Button0);
	}
	
	/// <summary>
	/// Moves between an arena button (1–4) and its High Scores button (5–8), always by an offset of
	/// 4. Down (negative) goes to the scores button, up goes back. Other indices, such as 0, are
	/// left unchanged.
	/// </summary>
	void VerticalSelect(int numberOfItems) {
		float controllerInput;
		controllerInput = Input.GetAxis("Vertical");
		if (controllerInput != 0 && controllerMoved == false) {
			controllerMoved = true;
			if (controllerInput < 0) {
				if (controllerIndex == 1) {
					controllerIndex = 5;
				} else 
					if (controllerIndex == 2) {
					controllerIndex = 6;
				} else
					if (controllerIndex == 3) {
					controllerIndex = 7;
				} else
					if (controllerIndex == 4) {
					controllerIndex = 8;
				}
			} else
				if (controllerInput > 0) {
					if (controllerIndex == 5) {
						controllerIndex = 1;
					} else 
						if (controllerIndex == 6) {
						controllerIndex = 2;
					} else
						if (controllerIndex == 7) {
						controllerIndex = 3;
					} else
						if (controllerIndex == 8) {
						controllerIndex = 4;
					}
				}
		}
		// Runs after ControllerSupport, so the flag is cleared only once both axes are back at 0.
		if (controllerInput == 0 && Input.GetAxis("Horizontal") == 0) {
			controllerMoved = false;
		}
		aButtonDown = Input.GetKeyDown(KeyCode.Joystick1Button0);
	}
	
	void DebugStuff() {
		if (Debug.isDebugBuild == true) {
			GUI.Label( new Rect((Screen.width - 50) * .05f, (Screen.height - 50) * .01f, 125, 50), "Debug build button", (GUIStyle)"smallText");
			if (GUI.Button(new Rect((Screen.width - 100) * .05f, (Screen.height - 50) * .05f, 100, 50), "Reset Levels", (GUIStyle)"SmallTextButton")) {
				CombatArenaHighScore.InitialiseFile(true);
				CombatArenaHighScore.LoadHighScores();
				arena1Completed = CombatArenaHighScore.arenas[0].completed;
				arena2Completed = CombatArenaHighScore.arenas[1].completed;
				arena3Completed = CombatArenaHighScore.arenas[2].completed;
			}	
		}
	}
	
	/// <summary>
	/// Any mouse movement drops the controller selection and shows the cursor. The next stick push
	/// then starts counting from -1.
	/// </summary>
	void isMouseKeyboard() {
		if (Input.GetAxis("Mouse X") != 0 ||
		    Input.GetAxis("Mouse Y") != 0) {
			controllerIndex = -1;
			Screen.showCursor = true;
		}
		
	}
	
	/// <summary>
	/// The previous-arena button is hidden on arena 1 and the next-arena button on arena 4, so
	/// showLevelScore stays within 1–4.
	/// </summary>
	void ShowHighScores(int _level) {
		if (_level - 1 != 0) {
			if (GUI.Button(new Rect(20, lineHeight, 200, lineHeight * 2), "< Arena " + (_level - 1).ToString(), (GUIStyle)"SmallTextButton")) {
				showLevelScore --;
			}
		}
		
		if (_level + 1 != 5) {
			if (GUI.Button(new Rect(screen.x - 220, lineHeight, 200, lineHeight * 2), "Arena " + (_level + 1).ToString() + ">", (GUIStyle)"SmallTextButton")) {
				showLevelScore ++;
			}
		}
		// The table group is 13 lines tall and centred vertically. Rows start at 3 lines down, so
		// at most 10 rows fit (y = 90 to 390 with lineHeight 30); further rows are clipped by the
		// group.
		GUI.BeginGroup( new Rect( screen.x / 4, screen.y / 2 - lineHeight * 13 / 2, screen.x / 2, lineHeight * 13));	
		GUI.Label( new Rect(0, 0, screen.x / 2, lineHeight * 2), "High Scores Arena " + _level.ToString());
		
		PrintScores(_level);
		GUI.EndGroup();
		
		if( GUI.Button( new Rect(50, screen.y - lineHeight * 3, 100, lineHeight * 2), "< back", (GUIStyle)"SmallTextButton")) {
			showHighScores = false;
		}
	}
	
	/// <summary>
	/// Row i is drawn at y = 30*i + 90 as a rank, a name and a right-aligned score. The loop runs
	/// over the names array and indexes the scores array with the same i.
	/// </summary>
	void PrintScores(int level) {
		if (level == 1) {
			for (int i = 0; i < names1.Length; i++) {
				GUI.Label(new Rect(0, lineHeight * i + lineHeight * 3, 50, lineHeight), (i + 1).ToString(), (GUIStyle)"smallText2");
				GUI.Label(new Rect(50, lineHeight * i + lineHeight * 3, screen.x / 2 - 100, lineHeight), names1[i], (GUIStyle)"smallText2");
				GUI.Label(new Rect(screen.x / 2 - 100, lineHeight * i + lineHeight * 3, 100, lineHeight), scores1[i], (GUIStyle)"smallTextRight");
			}
		} else
			if (level == 2) {
			for (int i = 0; i < names2.Length; i++) {
				GUI.Label(new Rect(0, lineHeight * i + lineHeight * 3 , 50, lineHeight), (i + 1).ToString(), (GUIStyle)"smallText2");
				GUI.Label(new Rect(50, lineHeight * i + lineHeight * 3, screen.x / 2 - 100, lineHeight), names2[i], (GUIStyle)"smallText2");
				GUI.Label(new Rect(screen.x / 2 - 100, lineHeight * i + lineHeight * 3, 100, lineHeight), scores2[i], (GUIStyle)"smallTextRight");
			}
		} else
			if (level == 3) {
			for (int i = 0; i < names3.Length; i++) {
				GUI.Label(new Rect(0, lineHeight * i + lineHeight * 3, 50, lineHeight), (i + 1).ToString(), (GUIStyle)"smallText2");
				GUI.Label(new Rect(50, lineHeight * i + lineHeight * 3, screen.x / 2 - 100, lineHeight), names3[i], (GUIStyle)"smallText2");
				GUI.Label(new Rect(screen.x / 2 - 100, lineHeight * i + lineHeight * 3, 100, lineHeight), scores3[i], (GUIStyle)"smallTextRight");
			}
		} else
			if (level == 4) {
			for (int i = 0; i < names4.Length; i++) {
				GUI.Label(new Rect(0, lineHeight * i + lineHeight * 3, 50, lineHeight), (i + 1).ToString(), (GUIStyle)"smallText2");
				GUI.Label(new Rect(50, lineHeight * i + lineHeight * 3, screen.x / 2 - 100, lineHeight), names4[i], (GUIStyle)"smallText2");
				GUI.Label(new Rect(screen.x / 2 - 100, lineHeight * i + lineHeight * 3, 100, lineHeight), scores4[i], (GUIStyle)"smallTextRight");
			}
		}
	}
}
