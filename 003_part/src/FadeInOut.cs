/*
 * Draws a full-screen overlay with a logo and three turning gears in the bottom-right corner. It
 * fades the overlay out over three seconds when fadeIn is set, and in over three seconds when it
 * is not. Start resets the layout values and the starting alpha; Update recomputes the gear pivots
 * and advances the rotation and the alpha; OnGUI draws at that alpha. The textures come from the
 * GameManager-tagged object, and without it nothing is drawn. When the alpha reaches its bound the
 * component removes itself, unless its object is named LevelLoader.
 */
using UnityEngine;
using System.Collections;

public class FadeInOut : MonoBehaviour {

    void OnDestroy()
    {
        gm = null;
        blackTexture = null;
        blackTexture2 = null;
        gear1 = null;
        gear2 = null;
        logo = null;
    }

    public bool fadeIn = true;
    public float fadeAlpha;
    private Texture2D blackTexture;
    public Texture2D blackTexture2;
    public Texture2D loadingScreen;
    public Texture2D gear1;
    public Texture2D gear2;
    public Texture2D logo;
    public Color lerpedColor = Color.clear;

    private float rotAngle;
    private GameManager gm;

    public float screenHeight;
    public float screenWidth;

    public int guiDepth = -1;

    /// <summary>
    /// These starting values do not last: Update recomputes all three pivots each frame.
    /// </summary>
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

    public float ppXOffset = 0.018f;
    public float ppYOffset = 0.03f;
    public float logoXOffset = 0.1f;
    public float gearXOffset = 0.025f;

    public void FadeIn(bool f) 
    { 
        fadeIn = f;
    }

    void Awake()
    {
        
    }

    void Start()
    {
        // These overwrite any inspector values. logoXPosMul and logoYPosMul of 1 place the logo at
        // the screen size minus logoSize, so its bottom-right corner meets the screen's.
        logoXPosMul = 1.0f;
        logoYPosMul = 1.0f;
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

        if (fadeIn)
        {
            fadeAlpha = 1.0f;
        }
        else
        {
            fadeAlpha = 0.0f;
        }
        blackTexture = new Texture2D(1, 1);
        blackTexture.SetPixel(0, 0, new Color(0, 0, 0, fadeAlpha));
        blackTexture.Apply();

        if (GetComponent<LevelLoader>() != null)
        {
            blackTexture2 = GetComponent<LevelLoader>().blackTexture;
        }

        if (GameObject.FindGameObjectWithTag("GameManager") != null)
        {
            gm = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
        }
    }

    void Update()
    {
        screenWidth = Screen.width;
        screenHeight = Screen.height;
        // Each pivot is a gear's top-left corner plus 26, the centre of its 52-pixel square. On a
        // screen 1280 wide, gear one sits at x = 1280 − 253 + 34 = 1061, with its pivot at 1087.
        pivotPoint1 = new Vector2((Screen.width-logoSize)*logoXPosMul + pp1XMul + 26, (Screen.height-logoSize)*logoYPosMul + pp1YMul + 26);
        pivotPoint2 = new Vector2((Screen.width-logoSize)*logoXPosMul + pp2XMul + 26, (Screen.height-logoSize)*logoYPosMul + pp2YMul + 26);
        pivotPoint3 = new Vector2((Screen.width-logoSize)*logoXPosMul + pp3XMul + 26, (Screen.height-logoSize)*logoYPosMul + pp3YMul + 26);
        // Gears turn at 50 degrees per second; OnGUI runs for several events a frame, Update once.
        rotAngle += 50f * Time.deltaTime;
        
        // While a level is loading with fadeIn set, this falls to the else branch and alpha climbs
        // toward 1, though OnGUI draws nothing then.
        if (fadeIn && !Application.isLoadingLevel)
        {
            fadeAlpha -= Time.deltaTime / 3.0f;
            if (fadeAlpha < 0.0f) {
                fadeAlpha = 0.0f;
                if (transform.name != "LevelLoader")
                {
                    // Only this component is removed, not its object.
                    DestroyImmediate(this);
                }
            }
        }
        else
        {
            fadeAlpha = fadeAlpha + Time.deltaTime / 3.0f;
            if (fadeAlpha > 1.0f) {
                fadeAlpha = 1.0f;
                if (transform.name != "LevelLoader")
                {
                    DestroyImmediate(this);
                }
            }
        }
    }

    void OnGUI()
    {
        GUI.depth = guiDepth;

        // With fadeIn set, the overlay is drawn only when no level is loading; with it cleared, it
        // is always drawn.
        if (fadeIn  && !Application.isLoadingLevel)
        {
            GUI.color = new Color(255, 255, 255, fadeAlpha);
            DrawStuff();
        }
        else if(!fadeIn)
        {
            GUI.color = new Color(255, 255, 255, fadeAlpha);
            DrawStuff();
        }
    }

    void DrawStuff()
    {
        if (gm != null)
        {
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), gm.blackTexture2);

            // Each gear turns about its own pivot, and GUI.matrix is reset after each one so the
            // rotations don't stack onto the next drawing.
            GUIUtility.RotateAroundPivot(rotAngle, pivotPoint1);
            GUI.DrawTexture(new Rect(((Screen.width - logoSize) * logoXPosMul) + pp1XMul, ((Screen.height - logoSize) * logoYPosMul) + pp1YMul, 52, 52), gm.gear1);
            GUI.matrix = Matrix4x4.identity;
            GUIUtility.RotateAroundPivot(rotAngle, pivotPoint2);
            GUI.DrawTexture(new Rect(((Screen.width - logoSize) * logoXPosMul) + pp2XMul, ((Screen.height - logoSize) * logoYPosMul) + pp2YMul, 52, 52), gm.gear1);
            GUI.matrix = Matrix4x4.identity;
            GUIUtility.RotateAroundPivot(rotAngle, pivotPoint3);
            GUI.DrawTexture(new Rect(((Screen.width - logoSize) * logoXPosMul) + pp3XMul, ((Screen.height - logoSize) * logoYPosMul) + pp3YMul, 52, 52), gm.gear2);
            GUI.matrix = Matrix4x4.identity;
            GUI.DrawTexture(new Rect((Screen.width - logoSize) * logoXPosMul, (Screen.height - logoSize) * logoYPosMul, logoSize, logoSize), gm.logo);
        }
    }

    IEnumerator FadedOut()
    {
        yield return new WaitForSeconds(2f);
        // After two seconds, alpha rises by one frame's step, clamped to the range 0 to 1.
        fadeAlpha = Mathf.Clamp01(fadeAlpha + Time.deltaTime / 4.0f);
    }

    private void ReverseFade()
    {
        // Clearing fadeIn makes Update raise alpha toward 1 and OnGUI draw whether or not a level
        // is loading.
        fadeIn = false;
    }
}
