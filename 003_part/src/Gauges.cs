/*
 * Draws a HUD background and a steam icon and a heart icon on every GUI pass, each placed by its
 * inspector rect. Nothing is drawn while the inventory menu or a dialogue is open.
 */
using UnityEngine;

public class Gauges : MonoBehaviour
{
	public Texture2D gaugesBG;
	public int left;
	public int bottom;
	public int width;
	public int height;
	public Texture2D steamIcon;
	public int steamLeft;
	public int steamBottom;
	public int steamWidth;
	public int steamHeight;
	public Texture2D heartIcon;
	public int heartLeft;
	public int heartBottom;
	public int heartWidth;
	public int heartHeight;
	public int guiDepth;
	
	
	void OnGUI()
	{
		if(!Inventory.isMenuOpen && !Inventory.isDialogueOpen)
		{
			GUI.depth = guiDepth;
			GUI.color = new Color (0.90f, 0.90f, 0.90f, 0.90f);
			// GUI y grows downward, so Screen.height - bottom puts the top edge of the rect bottom
			// pixels above the lower screen edge. The texture fits on screen only if bottom is at
			// least height.
			GUI.DrawTexture(new Rect(left, Screen.height - bottom, width, height), gaugesBG);
			GUI.DrawTexture(new Rect(steamLeft, Screen.height - steamBottom, steamWidth, steamHeight), steamIcon);
			GUI.DrawTexture(new Rect(heartLeft, Screen.height - heartBottom, heartWidth, heartHeight), heartIcon);
		}
	
	}// OnGUI
	
}// Class
