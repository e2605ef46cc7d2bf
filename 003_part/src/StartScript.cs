/*
 * Shows a loading screen for two seconds and then loads the level chosen in LevelSelector. Start
 * resets the layout values, finds the GameManager by tag and starts the delayed load. OnGUI draws
 * a black background, three spinning gears and the logo from the GameManager's textures. Update
 * recomputes the gear pivot points from the screen size, so each gear spins about its own centre.
 */
using UnityEngine;
using System.Collections;

public class StartScript : MonoBehaviour {

public string LevelToStartWith;
public bool useSaveGame = false;
public Texture2D loadingScreen;
public Texture2D savingTexture;

private float rotAngle = 0;
private GameManager gm;

public float screenHeight;
public float screenWidth;

private Vector2 pivotPoint1 = new Vector2(Screen.width * 0.82047f, Screen.height * 0.79739f);
private Vector2 pivotPoint2 = new Vector2(Screen.width * 0.96347f, Screen.height * 0.92812f);
private Vector2 pivotPoint3 = new Vector2(Screen.width * 0.85915f, Screen.height * 0.89108f);



public float logoXPosMul = 0.764f;
public float logoYPosMul = 0.716f;
public float logoSize = 253;

public float pp1XMul = 34;
public float pp1YMul = 14;
public float pp2XMul = 185;
public float pp2YMul = 138;
public float pp3XMul = 78;
public float pp3YMul = 117;

public  float ppXOffset = 0.018f;
public float ppYOffset = 0.03f;

public float logoXOffset = 0.1f;
public float gearXOffset = 0.025f;

    /// <summary>
    /// The layout values are reassigned here, replacing any Inspector settings; with logoXPosMul
    /// and logoYPosMul at 1, the logo sits flush in the bottom-right corner.
    /// </summary>
    void Start() {
    	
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
    		ppYOffset = 0.03f;
    		
    		logoXOffset = 0.1f;
    		gearXOffset = 0.025f;
        
        gm = (GameObject.FindGameObjectWithTag("GameManager")).GetComponent<GameManager>();
        StartCoroutine(WaitASecond());
    }

void Update()
	{
		screenWidth = Screen.width;
		screenHeight = Screen.height;
		
		// Each pivot is the gear rectangle's top-left corner plus 26, which is the centre of a
		// 52-pixel gear. Example on a 1024x768 screen: the logo origin is (771, 515), gear 1's
		// origin is (805, 529) and its pivot is (831, 555).
		pivotPoint1         =   new Vector2((Screen.width -logoSize)*(logoXPosMul)+pp1XMul+26, (Screen.height-logoSize)*(logoYPosMul)+pp1YMul+26);
		pivotPoint2         =   new Vector2((Screen.width -logoSize)*(logoXPosMul)+pp2XMul+26, (Screen.height-logoSize)*(logoYPosMul)+pp2YMul+26);
		pivotPoint3         =   new Vector2((Screen.width -logoSize)*(logoXPosMul)+pp3XMul+26, (Screen.height-logoSize)*(logoYPosMul)+pp3YMul+26);
	}
	
     IEnumerator WaitASecond()
    {
        yield return new WaitForSeconds(2.0f);
        // A levelInt of -1 means the level is chosen by name from levelString; any other value is
        // used as a build index.
        if(LevelSelector.levelInt == -1) {
        	Application.LoadLevel(LevelSelector.levelString);
        	
        	}
        else {
        Application.LoadLevel(LevelSelector.levelInt);
        }
    }

    void OnGUI()
    {
        GUI.DrawTexture( new Rect(0, 0, Screen.width, Screen.height), gm.blackTexture2);
 			//Gear1
       GUIUtility.RotateAroundPivot  (rotAngle, pivotPoint1);
       GUI.DrawTexture(new Rect((Screen.width -logoSize)*(logoXPosMul)+pp1XMul, (Screen.height-logoSize)*(logoYPosMul)+pp1YMul,52,52), gm.gear1);
 			// RotateAroundPivot changes GUI.matrix, so the matrix is reset to identity after each
 			// gear; otherwise the rotations would stack onto the next gear and the logo.
 			GUI.matrix = Matrix4x4.identity;
 			//Gear2
       GUIUtility.RotateAroundPivot  (rotAngle, pivotPoint2);
       GUI.DrawTexture(new Rect((Screen.width -logoSize)*(logoXPosMul)+pp2XMul, (Screen.height-logoSize)*(logoYPosMul)+pp2YMul,52,52), gm.gear1);
 			GUI.matrix = Matrix4x4.identity;
 			//Gear3
       GUIUtility.RotateAroundPivot  (rotAngle, pivotPoint3);
       GUI.DrawTexture(new Rect((Screen.width -logoSize)*(logoXPosMul)+pp3XMul, (Screen.height-logoSize)*(logoYPosMul)+pp3YMul,52,52), gm.gear2);
        GUI.matrix = Matrix4x4.identity;
       	//logo
        GUI.DrawTexture(new Rect((Screen.width -logoSize)*(logoXPosMul), (Screen.height-logoSize)*(logoYPosMul), logoSize, logoSize), gm.logo);
     
        // The angle grows by 50 times Time.deltaTime on every OnGUI call and is never wrapped.
        rotAngle += 50 * Time.deltaTime;
    }
}
