/*
 * Draws an equip plate, an overlay image and an item slot, each shifted by the pause panel's
 * current x offset. Its static slot position, slot size and slot textures are the state an item
 * script changes when an item is dropped onto the plate. Awake copies the inspector defaults into
 * those statics. OnGUI rebuilds every rectangle each GUI pass, so the drawings follow the panel as
 * it slides.
 */
using UnityEngine;

[System.Serializable]
public class dropArea : MonoBehaviour
{
	public Texture dropAreaImage;

	public int plateX = 294;
	public int plateY = 84;
	public int plateHeight = 292;
	public int plateWidth = 624;
	
	public int overlayX = 282;
	public int overlayY = 112;
	public int kuHeight = 247;
	public int kuWidth = 447;
	
	public Rect kuImagePlace;

	public Texture emptyImage;
	
	public Texture initialPlateImage;
	
	public int initButtonY = 585;
	public int initButtonX = 372;
	public int initButtonHeight = 100;
	public int initButtonWidth = 100;
	
	public int guiDepth = 1;
	
	public static Rect placement;
	public static Texture secondImage;
	public static Texture thirdImage;
	public static Texture plateImage;
	
	public static Rect firstFingerPlacement, secondFingerPlacement;
	
	public static float buttonY, buttonX, buttonHeight, buttonWidth;

	void Awake ()
	{		
		// Inspector ints are copied into statics here so that another script can later move and
		// resize the slot.
		buttonY = initButtonY;
		buttonX = initButtonX;
		buttonHeight = initButtonHeight;
		buttonWidth = initButtonWidth;
		
		kuImagePlace = new Rect(overlayX + PauseContainer.menuPos.x, overlayY, kuHeight, kuWidth);
		// Both slot images start as emptyImage until an item is dropped onto the plate.
		secondImage = emptyImage;
		thirdImage = emptyImage;
		
		plateImage = initialPlateImage;
	}
	
	void Update(){}
	
	void OnGUI ()
	{
		// The second slot is placed 20 pixels to the right of the first and uses the same size.
		firstFingerPlacement = new Rect(buttonX + PauseContainer.menuPos.x, buttonY, buttonWidth, buttonHeight);
		
		secondFingerPlacement = new Rect(buttonX +  PauseContainer.menuPos.x + buttonWidth + 20, buttonY, buttonWidth, buttonHeight); 
		
		GUI.depth = guiDepth;
		
		// placement is also read by itemButton as the drop target rectangle.
		placement = new Rect(plateX + PauseContainer.menuPos.x, plateY, plateHeight, plateWidth);
		kuImagePlace = new Rect(overlayX + PauseContainer.menuPos.x, overlayY, kuHeight, kuWidth);

		GUI.DrawTexture (placement, dropAreaImage);
		GUI.DrawTexture(kuImagePlace, plateImage);
		GUI.DrawTexture(firstFingerPlacement, secondImage);
	}
}
