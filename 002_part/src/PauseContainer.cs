/*
 * Provides a slide-out pause panel that persists across level loads. Its horizontal offset is
 * published through the static menuPos so other GUI scripts can shift their drawings with it.
 * Dragging the tab on the panel's right edge moves an empty tween object under the mouse and
 * pauses the game. Releasing the tab on the left half of the screen tweens the panel closed and
 * unpauses; releasing it on the right half tweens the panel open. OnGUI copies the tween object's
 * x into startPos, and Update rebuilds menuPos from that value.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PauseContainer : MonoBehaviour
{

	private int screenWidth = Screen.width;
	private int screenHeight = Screen.height;

	public Texture buttonBG;
	public int buttonWidth;
	public int buttonHeight;

	public Texture background;

	public bool followFinger;
	private int startPos;

	public static Rect menuPos;
	
	public static string objectiveText;
	public GUIStyle objectiveStyle;
	
	public GUIStyle healthStyle;
	public int currentHealth;
	public int maxHealth;
	
	public int GUIZindex;
	private GameObject tweenObject;

	void Awake ()
	{
		// Closed position: with screenWidth 1024 and buttonWidth 100, startPos is -974, so only
		// the right 50 pixels of the panel show. The tab is then drawn at -50..50, which leaves
		// half of it visible.
		startPos = (0 - screenWidth) + buttonWidth - 50;

		menuPos = new Rect (startPos, 0, screenWidth, screenHeight);
		
		objectiveText = "Find the temple where the tech lies";
		
		currentHealth = 87;
		maxHealth = 100;

		// The panel and its tween object both survive scene changes, so menuPos stays valid for
		// scripts in later levels.
		DontDestroyOnLoad (this);
	}

	void Start ()
	{
		tweenObject = new GameObject ();
		Vector3 position = tweenObject.transform.localPosition;
		position.x = startPos;
		tweenObject.transform.localPosition = position;
		DontDestroyOnLoad (tweenObject);
	}

	void Update ()
	{
		menuPos = new Rect (startPos, 0, screenWidth, screenHeight);

		// The tab rect is vertically centred, so comparing it with Input.mousePosition, whose y is
		// measured from the bottom, still gives the right hit.
		if (Input.GetMouseButtonDown (0))
			if (new Rect (menuPos.x + screenWidth - buttonWidth, (screenHeight / 2) - (buttonHeight / 2), buttonWidth, buttonHeight).Contains (Input.mousePosition))
				followFinger = true;

		if (Input.GetMouseButtonUp (0) && followFinger) {
			followFinger = false;
			
			// Which half of the screen the mouse is released on decides whether the panel snaps
			// closed or snaps fully open at x 0.
			if(Input.mousePosition.x <= screenWidth/2){
				Hashtable closeArgs = new Hashtable ();
				closeArgs.Add ("x", 0 - screenWidth + buttonWidth - 50);
				closeArgs.Add ("time", 0.5f);
				iTween.MoveTo(tweenObject, closeArgs);
				
				IsPaused.isPaused = false;
			}
			
			if(Input.mousePosition.x > screenWidth/2) {
				Hashtable openArgs = new Hashtable ();
				openArgs.Add ("x", 0);
				openArgs.Add ("time", 0.5f);
				iTween.MoveTo(tweenObject, openArgs);
			}
		}
		

		if (followFinger) {
			if (Input.mousePosition.x < (screenWidth - (buttonWidth / 2)) &&
					 Input.mousePosition.x > 0) {
				Vector3 position = tweenObject.transform.localPosition;
				// The panel's tab centre sits at startPos + screenWidth - buttonWidth/2, so this x
				// places the tab centre under the cursor.
				position.x = Input.mousePosition.x - (screenWidth - (buttonWidth / 2));
				tweenObject.transform.localPosition = position;

				startPos = (int)tweenObject.transform.localPosition.x;

				IsPaused.isPaused = true;
			}

		}
	}

	void OnGUI ()
	{
		// While dragging, Update writes startPos directly; otherwise the value follows the iTween
		// animation of the tween object.
		if (!followFinger)
			startPos = (int)tweenObject.transform.localPosition.x;
			
		GUI.depth = GUIZindex;

		GUI.BeginGroup (menuPos);

		GUI.DrawTexture (new Rect (0, 0, screenWidth + 1, 768), background);

		GUI.DrawTexture (new Rect (screenWidth - buttonWidth, (screenHeight / 2) - (buttonHeight / 2), buttonWidth, buttonHeight), buttonBG);
		
		GUI.Label(new Rect(583, 138, 340, 71), objectiveText, objectiveStyle);
		GUI.Label(new Rect(726, 638, 193, 45), (HealthLevel.kuHealth + " / " + HealthLevel.maxHealth), healthStyle);

		GUI.EndGroup ();
	}
}
