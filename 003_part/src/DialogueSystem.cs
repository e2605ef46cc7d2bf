using UnityEngine;

/// <summary>
/// A test dialogue box placed above the speaker on screen.
/// </summary>
public class DialogueSystem : MonoBehaviour
{

	//testing taking the xml and splitting it up for the dialogue
	public TextAsset sampleText;
	public bool ShowText = true;
	public GameObject Ku;
	public string lineOfDialogue;
	//rect class -> basically drawing a rectangle
	//create a gui section for the dialogue box
	//when it receives the next signal a new line of 
	//dialogue should replace the old
	public Rect textBox;
	public bool nextLineTest;
	public float tweek;

	void Start ()
	{
		textBox = new Rect (10, 10, 100, 20);
		lineOfDialogue = "This is the first line";
	}

	void Update ()
	{
		if (nextLineTest) {
			nextLine ();
		}
	}

	public void nextLine ()
	{
		nextLineTest = false;
		
		// The position is worked out only when the line changes, so it does not follow a moving
		// speaker.
		textBox = calculateBoxPosition (Ku);
		lineOfDialogue = "This is the next line";
	}

	public void OnGUI ()
	{
		if (ShowText) {
			GUI.Box (textBox, lineOfDialogue);
		}
	}

	//could also use a billboard
	Rect calculateBoxPosition (GameObject speaker)
	{
		Vector3 screenPosition = Camera.mainCamera.WorldToScreenPoint (speaker.transform.position);
		// WorldToScreenPoint counts y from the bottom but GUI Rects count from the top, so tweek
		// adds to a value measured from the other edge.
		screenPosition.y += tweek;
		return new Rect (screenPosition.x, screenPosition.y, 100, 50);
	}
}
