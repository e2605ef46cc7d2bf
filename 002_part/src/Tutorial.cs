/*
 * Shows three tutorial images side by side, each one screen wide. Each click advances a counter
 * and tweens an empty object to minus screenWidth times that counter. OnGUI reads the object's x
 * as the left edge of the image strip, so the images slide one screen to the left per click. A
 * click on the last image loads the titleScreen level.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Tutorial : MonoBehaviour {
	public Texture2D tutImage1;
	public Texture2D tutImage2;
	public Texture2D tutImage3;
	
	public UnityScript.Lang.Array tutArray;
	
	public int dialogueCounter;
	public int leftEdge;
	
	private int screenWidth = Screen.width;
	private int screenHeight = Screen.height;
	
	private GameObject tweenObject;

	void Start () {
		tweenObject = new GameObject();
		Vector3 position = tweenObject.transform.localPosition;
		position.x = leftEdge;
		tweenObject.transform.localPosition = position;
	}
		
	void Update(){
		// The array is rebuilt every frame from the three texture fields.
		tutArray = new UnityScript.Lang.Array(new object[] { tutImage1, tutImage2, tutImage3 });
		
		// With three images, clicks advance the counter from 0 to 1 and from 1 to 2. At 2, the sum
		// 2 + 2 exceeds 3, so the next click loads the title screen instead.
		if(Input.GetMouseButtonUp(0) && dialogueCounter + 2 <= tutArray.length){
			dialogueCounter += 1;
			
			animateTo(0 - (screenWidth * dialogueCounter));
		}
		else if(Input.GetMouseButtonUp(0) && dialogueCounter + 2 > tutArray.length)
			Application.LoadLevel("titleScreen");
	}
	
	void OnGUI(){
		leftEdge = (int)tweenObject.transform.localPosition.x;
		for(int i=0; i < tutArray.length; i++){
			Debug.Log(tutArray[i]);
			Rect rectPos = new Rect(leftEdge + (screenWidth * i), 0, screenWidth, screenHeight);
			GUI.DrawTexture(rectPos, (Texture)tutArray[i]);
		}
	}
	
	public void animateTo(float xValue){
		Hashtable args = new Hashtable();
		args.Add("x", xValue);
		args.Add("time", 0.5f);
		iTween.MoveTo(tweenObject, args);
	}
}
