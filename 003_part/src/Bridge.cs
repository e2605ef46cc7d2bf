/*
 * Shows a loading screen: a full-screen black texture, three gears spinning around their own
 * centres and a logo anchored by screen size. Start frees unused assets and, after two seconds,
 * loads the level named by the GameManager-tagged object. Update recomputes the gear pivots each
 * frame from the current screen size, so OnGUI rotates each gear about its middle even if the
 * resolution changes.
 */
using UnityEngine;
using System.Collections;

public class Bridge : MonoBehaviour {

private Vector2 pivotPoint1 = new Vector2(Screen.width * 0.82047f, Screen.height * 0.79739f);
private Vector2 pivotPoint2 = new Vector2(Screen.width * 0.96347f, Screen.height * 0.92812f);
private Vector2 pivotPoint3 = new Vector2(Screen.width * 0.85915f, Screen.height * 0.89108f);
float rotAngle;

public string levelToLoad;

public Texture2D loadingScreen;
public Texture2D blackScreen;
public Texture2D gear1;
public Texture2D gear2;
public Texture2D logo;

public float screenHeight;
public float screenWidth;
public float logoXPosMul = .764f;
public float logoYPosMul = .716f;
public float logoSize = 253;
public float pp1XMul = 34;
public float pp1YMul = 14;
public float pp2XMul = 185;
public float pp2YMul = 138;
public float pp3XMul = 78;
public float pp3YMul = 117;
public float ppXOffset = 0.018f;
public float ppYOffset = 0.030f;
public float logoXOffset = 0.1f;
public float gearXOffset = 0.025f;

	// Use this for initialization
	void Start () {
		// These values override whatever the inspector held; multipliers of 1 put the logo flush
		// against the bottom-right corner.
		logoXPosMul = 1;
		logoYPosMul = 1; 
		logoSize = 253; 
		pp1XMul = 34; 
		pp1YMul = 14; 
		pp2XMul = 185; 
		pp2YMul = 138; 
		pp3XMul = 78; 
		pp3YMul = 117; 
		ppXOffset = 0.018f; 
		ppYOffset = 0.030f; 
		logoXOffset = 0.1f; 
		gearXOffset = 0.025f;
		StartCoroutine(WaitASecond());
		ppXOffset = 0.0475f;
		ppYOffset = 0.030f;
	}
	
	void OnDestroy()
	{
		loadingScreen = null;
		blackScreen = null;
		gear1 = null;
		gear2 = null;
		logo = null;
	}
	
	void Update () {
		screenWidth = Screen.width;
		screenHeight = Screen.height;
		
		// The added 26 is half of the 52-pixel gear size, which puts the pivot at the gear's
		// centre. For a 1920-wide screen with logoSize 253, x is 1667 + 34 + 26 = 1727.
		pivotPoint1 = new Vector2((Screen.width - logoSize) * logoXPosMul + pp1XMul + 26, (Screen.height - logoSize) * logoYPosMul + pp1YMul + 26);
		pivotPoint2 = new Vector2((Screen.width - logoSize) * logoXPosMul + pp2XMul + 26, (Screen.height - logoSize) * logoYPosMul + pp2YMul + 26);
		pivotPoint3 = new Vector2((Screen.width - logoSize) * logoXPosMul + pp3XMul + 26, (Screen.height - logoSize) * logoYPosMul + pp3YMul + 26);
	}
	
	IEnumerator WaitASecond()
	{
	    // Unused assets are released and a collection is forced before the wait, while only the
	    // loading screen is live.
	    Resources.UnloadUnusedAssets();
	    System.GC.Collect();
		yield return new WaitForSeconds(2);
		// Without an object tagged GameManager no level is loaded, and the loading screen stays
		// up.
		if (GameObject.FindGameObjectWithTag ("GameManager") != null) {
			levelToLoad = GameObject.FindGameObjectWithTag ("GameManager").GetComponent<GameManager> ().levelToLoad;
			Application.LoadLevel (levelToLoad);
		}
	}

	void OnGUI()
	{
		GUI.DrawTexture(new Rect (0f,0f,Screen.width, Screen.height),blackScreen);
		
		GUIUtility.RotateAroundPivot(rotAngle, pivotPoint1);
		GUI.DrawTexture(new Rect ((Screen.width - logoSize) * logoXPosMul + pp1XMul,(Screen.height - logoSize) * logoYPosMul + pp1YMul,52,52),gear1);
		// Resetting the matrix keeps the next gear's rotation from stacking on this one.
		GUI.matrix = Matrix4x4.identity;
		
		GUIUtility.RotateAroundPivot(rotAngle, pivotPoint2);
		GUI.DrawTexture(new Rect ((Screen.width - logoSize) * logoXPosMul + pp2XMul,(Screen.height - logoSize) * logoYPosMul + pp2YMul,52,52),gear1);
		GUI.matrix = Matrix4x4.identity;
		
		GUIUtility.RotateAroundPivot(rotAngle, pivotPoint3);
		GUI.DrawTexture(new Rect ((Screen.width - logoSize) * logoXPosMul + pp3XMul,(Screen.height - logoSize) * logoYPosMul + pp3YMul,52,52),gear2);
		GUI.matrix = Matrix4x4.identity;
		
		GUI.DrawTexture(new Rect ((Screen.width - logoSize) * logoXPosMul,(Screen.height - logoSize) * logoYPosMul,logoSize,logoSize),logo);
		
		// The angle grows by 50 degrees for each second of frame time.
		rotAngle += 50 * Time.deltaTime;
		
	}
}
