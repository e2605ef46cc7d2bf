/*
 * Boot screen for Android expansion files. OnGUI draws the background and, once loading starts,
 * spinning gears and a logo. It then checks for Android and a storage path; when the main OBB
 * already exists it starts loadLevel, and otherwise it offers a button that asks
 * GooglePlayDownloader to fetch the file and starts the same wait. loadLevel polls every half
 * second for the main OBB, opens it once through WWW and loads the StartMenu scene on success.
 */
using UnityEngine;
using System.Collections;

public class DownloadObbExample : MonoBehaviour
{
   private string expPath;
   private string logtxt;
   private bool alreadyLogged = false;
   private bool downloadStarted = false;
	
	// Name of the level to load
	private string nextScene = "StartMenu";
	
	//loadingGraphics stuff
	public Texture2D background;
	public GUISkin mySkin;
	public Texture2D loadingScreen;
	private float rotAngle;
	public Texture2D blackScreen, gear1, gear2, logo;	// Black loading screen, some gears
	public float screenHeight, screenWidth;				// Screen width, height in pixel
	Vector2 pivotPoint1 = new Vector2(Screen.width*0.82047f, Screen.height*0.79739f);		
	Vector2 pivotPoint2 = new Vector2(Screen.width*0.96347f, Screen.height*0.92812f);
	Vector2 pivotPoint3 = new Vector2(Screen.width*0.85915f, Screen.height*0.89108f);
	
	private bool showLoading = false;
	
	// All the magic numbers required for texture position adjustment
	public float logoXPosMul = 0.764f;
	public float logoYPosMul = 0.716f;
	public float logoSize = 253;
	
	public float pp1XMul = 34;
	public float pp1YMul = 14;
	
	public float pp2XMul = 185;
	public float pp2YMul = 138;
	
	public float pp3XMul = 78;
	public float pp3YMul = 117;
	
	public float ppXOffset = 0.018f;
	public float ppYOffset = 0.03f;
	
	public float logoXOffset = 0.1f;
	public float gearXOffset = 0.025f;
	
	/// <summary>
	/// Start overwrites the Inspector layout values; with both multipliers at 1, the 253-pixel logo
	/// sits flush in the bottom-right corner.
	/// </summary>
	void Start()
	{
		//pixel value depends upon the size of screen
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
		// This second assignment wins, so ppXOffset ends at 0.0475.
		ppXOffset = 0.0475f;
		ppYOffset = 0.03f;
		screenWidth = Screen.width;
		screenHeight = Screen.height;
		
		// Each pivot is its gear's centre, which is the gear rect's origin plus half of its
		// 52-pixel size. On a 1280x720 screen, gear1 is drawn at (1061, 481), so its pivot is
		// (1087, 507).
		pivotPoint1 = new Vector2((Screen.width - logoSize)*logoXPosMul+pp1XMul+26, (Screen.height-logoSize)*logoYPosMul+pp1YMul+26);		
		pivotPoint2 = new Vector2((Screen.width - logoSize)*logoXPosMul+pp2XMul+26, (Screen.height-logoSize)*logoYPosMul+pp2YMul+26);
		pivotPoint3 = new Vector2((Screen.width - logoSize)*logoXPosMul+pp3XMul+26, (Screen.height-logoSize)*logoYPosMul+pp3YMul+26);
		
	}
  /// <summary>
  /// Collects messages into logtxt and echoes each one to the console with a MYLOG prefix.
  /// </summary>
  private void log(string t) {
    logtxt += t+"\n";
	print("MYLOG "+t);
  }
  void OnGUI()
  {
	GUI.skin = mySkin;
	GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height), background);
	
	// The loading graphics are drawn before the platform checks, so they stay visible even when a
	// later check returns early.
	if (showLoading == true)
		LoadingGraphics();
	
    if (!GooglePlayDownloader.RunningOnAndroid()) {
      GUI.Label(new Rect(0, Screen.height/2-10, Screen.width, 20), "Use GooglePlayDownloader only on Android device!","smallText");
      return; 
    }
	
	expPath = GooglePlayDownloader.GetExpansionFilePath();
    if (expPath == null) {
      GUI.Label(new Rect(0, Screen.height/2-10, Screen.width, 20), "External storage is not available!","smallText");
      return;
    }
	
	string mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
	string patchPath = GooglePlayDownloader.GetPatchOBBPath(expPath);
	    
	// OnGUI runs several times per frame, so this flag makes the logging and the automatic
	// loadLevel start happen only once.
	if (!alreadyLogged) {
		alreadyLogged = true;
		log("expPath = "+expPath);
		log("Main = "+mainPath);
		if (mainPath!=null)
			log("Main = "+mainPath.Substring(expPath.Length));
		
		if (mainPath!=null){
			StartCoroutine(loadLevel());
		}
	}
	    
	// The button stays on screen while the main OBB is missing, so it can be pressed more than
	// once, and each press starts another loadLevel.
	if (mainPath == null) {
		GUI.Label(new Rect(0, Screen.height/2-10, Screen.width, 20), "The game needs to download 300MB of game content. We recommend you use a WIFI connection.","smallText");
		if (GUI.Button(new Rect(Screen.width/2-150, Screen.height/2+20, 300, 60), "Start Download")) {
			GooglePlayDownloader.FetchOBB();
			StartCoroutine(loadLevel());
		}
	}
  }
	
	protected IEnumerator loadLevel(){
		string mainPath;
		do{
			yield return new WaitForSeconds(0.5f);
			mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
			log ("waiting mainPath "+ mainPath);
			showLoading=true;
		}while (mainPath == null);
		
	 	// Start download
		if( !downloadStarted ) {
			downloadStarted = true;
			
			string uri = "file://" + mainPath;
			log("downloading "+ uri);
			WWW www = WWW.LoadFromCacheOrDownload(uri, 0);
			yield return www;

			if (www.error != null) {
				log ("wwww error "+www.error);
			} else {
				Application.LoadLevel(nextScene);
			}
		}
	}
	
	private void LoadingGraphics (){
		GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height), blackScreen);
		
		GUIUtility.RotateAroundPivot(rotAngle, pivotPoint1);
		GUI.DrawTexture(new Rect((Screen.width-logoSize)*logoXPosMul+pp1XMul,(Screen.height-logoSize)*logoYPosMul+pp1YMul, 52, 52), gear1);
		
		// RotateAroundPivot multiplies into GUI.matrix, so resetting the matrix keeps each gear's
		// rotation from compounding onto the next.
		GUI.matrix = Matrix4x4.identity;
		
		GUIUtility.RotateAroundPivot(rotAngle, pivotPoint2);
		GUI.DrawTexture(new Rect((Screen.width-logoSize)*logoXPosMul+pp2XMul,(Screen.height-logoSize)*logoYPosMul+pp2YMul, 52, 52), gear1);
		
		GUI.matrix = Matrix4x4.identity;
		
		GUIUtility.RotateAroundPivot(rotAngle, pivotPoint3);
		GUI.DrawTexture(new Rect((Screen.width-logoSize)*logoXPosMul+pp3XMul,(Screen.height-logoSize)*logoYPosMul+pp3YMul, 52, 52), gear2);
		
		GUI.matrix = Matrix4x4.identity;
		
		GUI.DrawTexture(new Rect((Screen.width-logoSize)*logoXPosMul, (Screen.height-logoSize)*logoYPosMul, logoSize, logoSize), logo);
		
		// The gears turn 50 degrees per second of frame time.
		rotAngle += 50*Time.deltaTime;
		
	}
}
