/*
 * Draws a swipe hint over the parent's screen position, animated by tweening two helper objects.
 * The y of tipmove is the hint's screen height, and the x and y of tipScale are its size.
 */
using UnityEngine;
using System.Collections;

public class SwipeToolTip : MonoBehaviour {
	
	
	Vector3 point;
	public Texture background;
	public Texture fingerPrint;
	public int GUIIndex;
	bool animateTip;
	public bool touchTip = true;
	public GameObject parent;
	public int xOffset;
	public int yOffset;
	GameObject tipmove;
	GameObject tipScale;
	public float smallCircle;
	public float bigCircle;
	
	
	void Start(){
		
		tipmove = new GameObject();
		tipScale = new GameObject();
		
		if(touchTip)
		{
			tipmove.transform.position = new Vector3(point.x, point.y ,0);
			tipScale.transform.position = new Vector3(smallCircle, smallCircle, 0);
			
			// Started by name so Update can stop and restart it by the same name.
			StartCoroutine("AnimateToolTip");	
		}

	}
	
	void Update(){
		point = Camera.main.WorldToScreenPoint(parent.transform.position);
		if(animateTip)
        {
			Debug.Log("Im in the animate tip bit");
			// TurnOnTooltip sets animateTip, so the cycle restarts from the parent's current
			// screen point.
			StopCoroutine("AnimateToolTip");
			tipmove.transform.position = new Vector3(point.x, point.y ,0);
			StartCoroutine("AnimateToolTip");
			animateTip = false;
		}
  
		
		
	}
	
	
	void OnGUI(){
		
		GUI.depth = GUIIndex;
		
		if(touchTip)
		{
			// Screen points count y upward while GUI rects count down, hence Screen.height minus
			// tipmove's y. Half of tipScale.x centres the box.
			GUI.DrawTexture(new Rect(point.x + xOffset  - tipScale.transform.position.x/2 , Screen.height - tipmove.transform.position.y - tipScale.transform.position.x/2, tipScale.transform.position.x, tipScale.transform.position.y), background);
			GUI.DrawTexture(new Rect(point.x + xOffset + 60 - tipScale.transform.position.x/2, Screen.height - tipmove.transform.position.y - tipScale.transform.position.x/2 , tipScale.transform.position.x - 10 , tipScale.transform.position.y - 10), fingerPrint);

		}
	}
	
		IEnumerator AnimateToolTip(){
			
			yield return new WaitForSeconds(0.08f);
		
			iTween.MoveTo(tipScale, iTween.Hash("x", smallCircle, "y", smallCircle, "time", 0.16f));
			
			yield return new WaitForSeconds(0.16f);
			
			iTween.MoveBy(tipmove, iTween.Hash("y", 300f, "easetype","easeInOutExpo", "time", 0.32f));
			
			yield return new WaitForSeconds(0.32f);
			
			iTween.MoveTo(tipScale, iTween.Hash("x", bigCircle, "y", bigCircle, "time", 0.16f));
			
			yield return new WaitForSeconds(0.22f);
			
			// One cycle takes 0.08 + 0.16 + 0.32 + 0.22 = 0.78 s. It repeats only while touchTip
			// is set, so TurnOffTooltip ends the loop after the current cycle.
			if(touchTip)
			{
				tipmove.transform.position = new Vector3(point.x, point.y ,0);
				StartCoroutine("AnimateToolTip");	
				}
			
			
			
			}
	
	
	
	void TurnOffTooltip(){
		touchTip = false;
		animateTip = false;
		
		}
		
	void TurnOnTooltip(){
		touchTip = true;
		animateTip = true;
		Debug.Log("I've just set animate to true");
		}
}
