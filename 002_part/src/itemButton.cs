/*
 * Makes a draggable inventory item button, positioned relative to the pause panel's offset. A
 * quick press and release shows an info popup. Holding the press for more than dragDelay frames
 * makes the button follow the mouse. Releasing over dropArea.placement equips the item: its
 * texture and size are written into dropArea's static slot, and dropArea's slot position is
 * shifted by xOffset and yOffset. After every drag the button returns to its saved home position.
 * An equipped item is drawn with its disabled texture and ignores further input.
 */
using UnityEngine;

[System.Serializable]
public class itemButton : MonoBehaviour{
	public bool equipped;
	
	public Texture buttonTexture;
	public Texture buttonTextureDisabled;
	
	public int buttonX;
	public int buttonY;
	
	public int buttonWidth;
	public int buttonHeight;
	
	public int dragDelay = 4;
	
	public GUISkin theSkin;
	public int guiDepth;
	
	public int xOffset;
	public int yOffset;
	
	public float popUpWidth;
	public Texture bgImage;
	
	public string headerText;
	public string bodyText;
	
	private GameObject headerObj;
	private GameObject bodyObj;

	public int lineHeight = 24;
	public int bodySize;
	public int headerSize = 24;
	
	public GUIStyle headerStyle;
	public GUIStyle bodyStyle;
	
	private int initialButtonX;
	private int initialButtonY;
	
	private int clickLength;

	private bool showInfo;
	
	private bool followMouse;
	private bool clickedInside;
	
	private float bodyTextHeight;
	
	private GUIContent popUpContent;

	void Awake()
	{
		// The home position is saved so a drag can snap the button back.
		initialButtonX = buttonX;
		initialButtonY = buttonY;

	}

	void Update (){
		// The hit rect turns the top-down GUI y into the bottom-up mouse y and adds the panel
		// offset menuPos.x.
		if(Input.GetMouseButtonDown(0))
			if(new Rect(buttonX + PauseContainer.menuPos.x, (Screen.height - buttonHeight) - buttonY, buttonWidth, buttonHeight).Contains(Input.mousePosition) && !equipped)
				clickedInside = true;
		
		if(Input.GetMouseButtonDown(0))
			if(!new Rect(buttonX + PauseContainer.menuPos.x, (Screen.height - buttonHeight) - buttonY, buttonWidth, buttonHeight).Contains(Input.mousePosition) && !equipped){
				clickedInside = false;
				showInfo = false;
		
			}
		
		if(Input.GetMouseButton(0) && clickedInside && !equipped){
			// clickLength counts frames held, not seconds, so the drag threshold depends on frame
			// rate.
			clickLength += 1;
			

			if(clickLength > dragDelay)
			{
				followMouse = true;
				showInfo = false;
			}
			else
				followMouse = false;
		}
		
		// During a drag the button is centred on the cursor, so the release point normally lies
		// inside this rect.
		if(Input.GetMouseButtonUp(0))
			if(new Rect(buttonX + PauseContainer.menuPos.x, (Screen.height - buttonHeight) - buttonY, buttonWidth, buttonHeight).Contains(Input.mousePosition) && !equipped)
			{			
				followMouse = false;
			
				// With dragDelay 4, releasing after 2 frames opens the popup and releasing after 5
				// frames attempts a drop. Releasing after exactly 4 frames, or a quick click while
				// the popup is already open, falls through to the else branch and closes the
				// popup.
				if(clickLength < dragDelay && !showInfo)
				{
					showInfo = true;
				
					followMouse = false;
				
					clickLength = 0;
				} else if(clickLength > dragDelay) {
					clickLength = 0;
					
					// The drop target is flipped to bottom-up y in the same way so it can be
					// compared with mousePosition.
					if(new Rect(dropArea.placement.x, Screen.height - dropArea.placement.height - dropArea.placement.y, dropArea.placement.width, dropArea.placement.height).Contains(Input.mousePosition))
					{
						dropArea.secondImage = buttonTexture;
						
						// The offsets are subtracted from dropArea's current static position, so
						// each equip shifts the slot again.
						dropArea.buttonX = dropArea.buttonX - xOffset;
						dropArea.buttonY = dropArea.buttonY - yOffset;
						dropArea.buttonWidth = buttonWidth;
						dropArea.buttonHeight = buttonHeight;
					
						equipped = true;
					}
					
					// The button snaps home whether or not the drop landed on the plate.
					buttonX = initialButtonX;
					buttonY = initialButtonY;
				} else {
					showInfo = false;
					clickLength = 0;
				}
			}
	
		if(followMouse){
			// These lines centre the button on the cursor and convert the mouse y back to GUI
			// top-down y.
			buttonX = (int)(Input.mousePosition.x - (buttonWidth / 2));
			buttonY = (int)(Screen.height - ((Input.mousePosition.y) + (buttonHeight / 2)));
		}
	}

	void OnGUI()
	{
		GUI.depth = guiDepth;
		GUI.skin = theSkin;
		
		if(equipped)
			GUI.DrawTexture(new Rect(buttonX + PauseContainer.menuPos.x, buttonY, buttonWidth, buttonHeight), buttonTextureDisabled);
		else
			GUI.DrawTexture(new Rect(buttonX + PauseContainer.menuPos.x, buttonY, buttonWidth, buttonHeight), buttonTexture);
		
		if(showInfo)
		{
			popUpContent = new GUIContent(bodyText);
			// The body text height at the popup's inner width sizes the box, with 117 extra pixels
			// for the header and separators.
			bodyTextHeight = bodyStyle.CalcHeight(popUpContent, popUpWidth - 70);

			GUI.Box(new Rect(buttonX + 73, buttonY, popUpWidth, bodyTextHeight + 117), "");
			GUI.DrawTexture(new Rect(buttonX+100, buttonY+9, popUpWidth, 10), bgImage, ScaleMode.ScaleAndCrop, true, 0);

			GUI.Label(new Rect(buttonX + 122, buttonY + 39, popUpWidth, buttonHeight), headerText, headerStyle);
			GUI.Label(new Rect(buttonX + 122, buttonY + 74, popUpWidth - 80, 500), bodyText, bodyStyle);
			GUI.DrawTexture(new Rect(buttonX+100, buttonY+74+bodyTextHeight+15, popUpWidth, 10), bgImage, ScaleMode.ScaleAndCrop, true, 0);
		}
	}
}
