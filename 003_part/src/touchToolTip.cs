/*
 * Draws a 186 × 158 tooltip just above the parent's screen position, with a fingerprint whose
 * opacity pulses over time.
 */
using UnityEngine;

public class touchToolTip : MonoBehaviour {
	
	
	Vector3 point;
	public Texture background;
	public Texture fingerPrint;
	public int GUIIndex;
	public bool touchTip = true;
	public GameObject parent;
	public int xOffset;
	public int yOffset;
	
	void Start(){
		
		
		
		
		
	}
	
	void Update(){
		point = Camera.main.WorldToScreenPoint(parent.transform.position);
		
	}
	
	
	void OnGUI(){
		
		GUI.depth = GUIIndex;
		
		if(touchTip)
		{
			GUI.DrawTexture(new Rect(point.x + xOffset, Screen.height - point.y - 158 - yOffset, 186, 158), background);
			// Alpha is sin(5t) + 1, from 0 to 2, repeating about every 1.26 s. The colour is reset
			// afterwards so later GUI drawing is not tinted.
			GUI.color = new Color(1, 1, 1, Mathf.Sin(Time.time * 5) + 1);
			GUI.DrawTexture(new Rect(point.x + xOffset + 60, Screen.height - point.y - 158 - yOffset + 20, 92, 128), fingerPrint);
			GUI.color = Color.white;

		}
	}
	
	void TurnOffTooltip(){
		touchTip = false;
		
		
		}
		
	void TurnOnTooltip(){
		touchTip = true;
		Debug.Log("I got called!");
		}
}
