/*
 * A persistent controller that survives scene loads. Start loads the saved progress into
 * QuestManager and into static inventory, health and language fields. On each scene load the hero
 * is placed at the object tagged with the stored start tag. Update and OnGUI share the
 * bordersAnimating and removingBorders flags to run a letterbox effect: black bars slide in while
 * Hero.heroIsActive is false and slide out once it is true again. Debug builds also show heap
 * sizes, an unload button and a browser over the last twenty log messages collected by HandleLog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using static SaveGame;
using UnityEngine;
using System.Security.Cryptography;

public class GameManager : MonoBehaviour
{

    public GameObject heroStartPosition;
    public GameObject hero;
    /// <summary>
    /// Tag of the scene object the hero is placed on after the next load; the default "South" also
    /// turns the hero to face north.
    /// </summary>
    private string newStartPositionTag = "South";

    /// <summary>
    /// A single black pixel built in Awake, which DrawTexture stretches over each bar's rectangle.
    /// </summary>
    private Texture2D blackTexture;
    public Texture2D loadingScreen;
    public bool bordersAnimating;
    public bool removingBorders;

    public SaveGameData saveGameData;
    public Texture2D blackTexture2;
    public Texture2D gear1;
    public Texture2D gear2;
    public Texture2D logo;
    /// <summary>
    /// Bar position divisors, kept between 1 and 1.15 by AnimateBorders and RemoveBorders;
    /// DrawBorders turns them into screen rows.
    /// </summary>
    public float bottomDivider = 1f;
    public float topDivider = 1.15f;
    private Color lerpedColor;

    public int heapSize;
    public int monoHeapSize;

    /// <summary>
    /// The latest log messages from HandleLog, at most 20. index is the one shown in the debug GUI;
    /// it stays valid because the list only grows until 20 and then holds that count.
    /// </summary>
    public List<string> errors;
    int index;

    public string levelToLoad = string.Empty;
    public string output = string.Empty;
    public string stack = string.Empty;

    static Dictionary<string, int> gc;
    static Dictionary<string, int> gd;

    
    void Awake()
    {
        // Samples heap sizes once a second, starting after one second, for the debug labels in
        // OnGUI.
        InvokeRepeating("CheckMem", 1, 1);
        if (audio == null)
        {
            // Adds an AudioSource only when the object has none, so later uses of audio find one.
            gameObject.AddComponent<AudioSource>();
        }
        blackTexture = new Texture2D(1, 1);
        blackTexture.SetPixel(0, 0, Color.black);
        blackTexture.Apply();
        // Kept across scene loads, which is why OnLevelWasLoaded looks the hero up again in each
        // new scene.
        DontDestroyOnLoad(gameObject);
    }
	// Use this for initialization
	void Start ()
	{
        saveGameData = SaveGame.LoadSaveGame("savegame.dat");
        // Needs a QuestManager on this same object, because Load fetches it with GetComponent.
        this.Load();
        // Starts with both bars at their hidden positions and no animation running.
        topDivider = 1.15f;
        bordersAnimating = false;
        removingBorders = false;
	}

    void CheckMem()
    {
        monoHeapSize = (int)ProfileUtils.GetMonoHeapSize();
        heapSize = (int)UnityEngine.Profiler.usedHeapSize;
    }
	
	// Update is called once per frame
	void Update ()
	{
        // Bars only move while no dialogue is open. Sliding in needs the hero inactive and sliding
        // out needs it active, so if the hero's state flips mid-slide, neither branch runs.
        if (bordersAnimating == true && Hero.heroIsActive == false && !Inventory.isDialogueOpen)
        {
            AnimateBorders();
        }
        else if (removingBorders == true && Hero.heroIsActive == true && !Inventory.isDialogueOpen)
        {
            RemoveBorders();
        }
	}



    /// <summary>
    /// Only stores the tag; it takes effect at the next scene load.
    /// </summary>
    void setStartPosition(string newStartPosition)
    {
        newStartPositionTag = newStartPosition;
    }

    //use this when loading new scene
    void LevelLoaded()
    {

        // Cancels any slide-out left over from the previous scene.
        removingBorders = false;
        // On the Bridge scene the hero's active flag is left as it was and no fade is added, so if
        // the flag is false the bars are drawn.
        if (Application.loadedLevelName != "Bridge")
        {
            Hero.heroIsActive = true;
            transform.gameObject.AddComponent<FadeInOut>();
        }
        if (hero != null)
        {
            // Unlike OnLevelWasLoaded, this uses whatever hero is already assigned instead of
            // looking it up by tag.
            heroStartPosition = GameObject.FindGameObjectWithTag(newStartPositionTag);
            if (heroStartPosition == null)
            {
                Debug.Log("Hero start is null");
            }
            else
            {

                // Copies only x and y from the marker; z is forced to 0.
                hero.transform.position = new Vector3(heroStartPosition.transform.position.x, heroStartPosition.transform.position.y, 0);
            }

            // The hero faces away from the edge it entered by: arriving at the South marker faces
            // North. A tag outside these four leaves the direction unchanged, and the direction is
            // set even when the marker was not found.
            switch (newStartPositionTag)
            {
                case "South":
                    hero.GetComponent<Hero>().CurrentDirection = Hero.Direction.North;
                    break;
                case "North":
                    hero.GetComponent<Hero>().CurrentDirection = Hero.Direction.South;
                    break;
                case "East":
                    hero.GetComponent<Hero>().CurrentDirection = Hero.Direction.West;
                    break;
                case "West":
                    hero.GetComponent<Hero>().CurrentDirection = Hero.Direction.East;
                    break;
            }
        }
    }

    //use this when loading new scene
    void OnLevelWasLoaded()
    {
        removingBorders = false;
        if (Application.loadedLevelName != "Bridge")
        {
            Hero.heroIsActive = true;
            transform.gameObject.AddComponent<FadeInOut>();
        }
        // Refreshes hero by tag in every new scene before placing it.
        hero = GameObject.FindGameObjectWithTag("Hero");
        if (hero != null)
        {
            heroStartPosition = GameObject.FindGameObjectWithTag(newStartPositionTag);
            if (heroStartPosition == null)
            {
                Debug.Log("Hero start is null");
            }
            else
            {
                
                hero.transform.position = new Vector3(heroStartPosition.transform.position.x, heroStartPosition.transform.position.y, 0);
            }
             
            switch (newStartPositionTag)
            {
                case "South":
                    hero.GetComponent<Hero>().CurrentDirection = Hero.Direction.North;
                    break;
                case "North":
                    hero.GetComponent<Hero>().CurrentDirection = Hero.Direction.South;
                    break;
                case "East":
                    hero.GetComponent<Hero>().CurrentDirection = Hero.Direction.West;
                    break;
                case "West":
                    hero.GetComponent<Hero>().CurrentDirection = Hero.Direction.East;
                    break;
            }
            
        }
    }

    /// <summary>
    /// Picks one of eight offsets from the victim's bearing in the attacker's local space and moves
    /// the victim by it with iTween over one second.
    /// </summary>
    void Knock(GameObject attacker, GameObject victim)
    {
        // Stays zero if none of the ranges below matches.
        Vector2 knock = new Vector2(0, 0);

        //these are all the angles the particular directional generates
        float targetAngle = Mathf.Atan2((attacker.transform.InverseTransformPoint(victim.transform.position).x), (attacker.transform.InverseTransformPoint(victim.transform.position).y)) * Mathf.Rad2Deg;
        
        //switching between many angles, that the getting the angle from the function above, returns
        Debug.Log("This is happening in the gamemanager class, targetAngle" + targetAngle);
        // Atan2(x, y) measures the bearing from the attacker's local +y axis toward +x, from -180
        // to 180 degrees. A victim straight ahead on +y gives 0 and knock (0, 5); one on +x gives
        // 90 and knock (5, 0). The ranges are open, so a bearing exactly on a boundary such as
        // 67.5 matches none and leaves the knock at zero.
        if ((targetAngle > -112.5) && (targetAngle < -67.5))
        {
            knock = new Vector2(-5, 0);
        }
        if ((targetAngle > -157.5) && (targetAngle < -112.5))
        {
            knock = new Vector2(-5, -5);
        }
        if (((targetAngle > 157.5) && (targetAngle <= 180)) ||
            ((targetAngle < -157.5) && (targetAngle >= -180)))
        {
            knock = new Vector2(0, -5);
        }
        if ((targetAngle > 112.5) && (targetAngle < 157.5))
        {
            knock = new Vector2(5, -5);
        }
        if ((targetAngle > 67.5) && (targetAngle < 112.5))
        {
            knock = new Vector2(5, 0);
        }
        if ((targetAngle > 22.5) && (targetAngle < 67.5))
        {
            knock = new Vector2(5, 5);
        }
        if ((targetAngle > -22.5) && (targetAngle < 22.5))
        {
            knock = new Vector2(0, 5);
        }
        if ((targetAngle > -67.5) && (targetAngle < -22.5))
        {
            knock = new Vector2(-5, 5);
        }

        //using itween, as it's a nice, quick and snappy movement engine, that doesn't involve phsyics
        iTween.MoveBy(victim, knock, 1.0f);

    }

    /// <summary>
    /// Bars are skipped while a level loads, and the debug overlay is drawn only in debug builds.
    /// </summary>
    void OnGUI()
    {
        //black box top and bottom for cutscene feel
        if (Application.isLoadingLevel)
        {

        }
        else
        {
            if (!Hero.heroIsActive)
            {
                // Starts the slide-in once per cutscene, since both flags are clear only before it
                // begins or after the slide-out has finished.
                if (!bordersAnimating && !removingBorders)
                {
                    bordersAnimating = true;
                }
                // Bars stay drawn while the hero is inactive, including after they reach their end
                // positions.
                DrawBorders();
            }
            else
            {
                // With the hero active, bars are drawn only until RemoveBorders clears
                // removingBorders.
                if (Hero.heroIsActive && removingBorders)
                {
                    DrawBorders();
                }
            }
        }

        if (Debug.isDebugBuild)
        {
            GUI.Label(new Rect((Screen.width * .1f), (Screen.height * .85f), (Screen.width * .9f), (Screen.height * .1f)), "Heap size = " + (heapSize));
            GUI.Label(new Rect((Screen.width * .1f), (Screen.height * .8f), (Screen.width * .9f), (Screen.height * .1f)), "Mono Heap size = " + (monoHeapSize));

            // Forces a managed collection and then unloads assets nothing references.
            if (GUI.Button(new Rect((Screen.width * .01f), (Screen.height * .85f), (Screen.width * .05f), (Screen.height * .05f)), "UlUnAss"))
            {
                GC.Collect();
                Resources.UnloadUnusedAssets();
            }

            // Navigation wraps at both ends: with 3 messages, Next from index 2 goes to 0, and
            // Previous from 0 goes to 2.
            if (errors.Count > 0)
            {
                GUI.Label(new Rect((Screen.width * .1f), (Screen.height * .9f), (Screen.width * .9f), (Screen.height * .1f)), ("ERROR " + index + " : " + errors[index]));
                if (GUI.Button(new Rect((Screen.width * .9f), (Screen.height * .9f), (Screen.width * .1f), (Screen.height * .1f)), "Next Error"))
                {
                    index++;
                    if (index >= errors.Count)
                        index = 0;
                }

                if (GUI.Button(new Rect(0, (Screen.height * .9f), (Screen.width * .1f), (Screen.height * .1f)), "Previous Error"))
                {
                    index--;
                    if (index < 0)
                        index = (errors.Count - 1);
                }
            }
        }
    }

    /// <summary>
    /// Slides both bars inward, moving each divisor by 1/8 per second, so the 0.15 span takes about
    /// 1.2 seconds. Whichever bar reaches its end first clears bordersAnimating and sets
    /// removingBorders. That stops further calls from Update while the hero stays inactive and arms
    /// the slide-out.
    /// </summary>
    void AnimateBorders()
    {
        if (bottomDivider < 1.15)
        {
            bottomDivider += Time.deltaTime / 8;
        }
        else
        {
            bottomDivider = 1.15f;
            bordersAnimating = false;
            removingBorders = true;
        }
        if (topDivider > 1f)
        {
            topDivider -= Time.deltaTime / 8;
        }
        else
        {
            removingBorders = true;
            topDivider = 1f;
            bordersAnimating = false;
        }
    }

    /// <summary>
    /// Mirrors AnimateBorders: it moves both divisors back to their hidden values at the same rate
    /// and ends the slide-out by clearing both flags.
    /// </summary>
    void RemoveBorders()
    {
        if (bottomDivider > 1)
        {
            bottomDivider -= Time.deltaTime / 8;
        }
        else
        {
            bottomDivider = 1f;
            bordersAnimating = false;
            removingBorders = false;
        }
        if (topDivider < 1.15)
        {
            topDivider += Time.deltaTime / 8;
        }
        else
        {
            removingBorders = false;
            topDivider = 1.15f;
            bordersAnimating = false;
        }
    }

    /// <summary>
    /// With screen height H, the top bar's y is H/topDivider - H, the bottom bar's y is
    /// H/bottomDivider, and each bar is H/7.5 tall. For H = 750, topDivider 1.15 puts the top bar
    /// at y = -98 with 2 pixels visible, and 1 puts it at y = 0, fully shown. bottomDivider 1 puts
    /// the bottom bar at y = 750, off screen, and 1.15 puts it at y = 652, showing 98 pixels.
    /// </summary>
    void DrawBorders()
    {
        // A lower depth draws this GUI over other OnGUI scripts.
        GUI.depth = -1;

         GUI.DrawTexture(new Rect(0, Screen.height / topDivider - Screen.height, Screen.width, Screen.height / 7.5f), blackTexture);
         GUI.DrawTexture(new Rect(0, Screen.height / bottomDivider, Screen.width, Screen.height / 7.5f), blackTexture);
    }

    /// <summary>
    /// Copies the save file into this object's QuestManager and into static fields of other
    /// classes; saved quest stages are cast to QuestManager.QuestStages.
    /// </summary>
    public void Load()
    {

        QuestManager theQuests;
        theQuests = GetComponent<QuestManager>();
        saveGameData = SaveGame.LoadSaveGame("savegame.dat");

        theQuests.bestTimeInTimeTrial = (float)saveGameData.bestTimeInTimeTrial;
        theQuests.CharsQuest = (QuestManager.QuestStages)saveGameData.CharsQuest;
        theQuests.Cliff = (QuestManager.QuestStages)saveGameData.Cliff;
        theQuests.CliffTimeTrial = (QuestManager.QuestStages)saveGameData.CliffTimeTrial;
        theQuests.CropQuest = (QuestManager.QuestStages)saveGameData.CropQuest;
        theQuests.ElderHall = (QuestManager.QuestStages)saveGameData.ElderHall;
        theQuests.ElderRD = (QuestManager.QuestStages)saveGameData.ElderRD;
        theQuests.GlyphPuzzle = (QuestManager.QuestStages)saveGameData.GlyphPuzzle;
        theQuests.Golem = (QuestManager.QuestStages)saveGameData.Golem;
        theQuests.KingsQuest = (QuestManager.QuestStages)saveGameData.KingsQuest;
        theQuests.Mainhall = (QuestManager.QuestStages)saveGameData.Mainhall;
        theQuests.OldGate = (QuestManager.QuestStages)saveGameData.OldGate;
        theQuests.SteamDoor = (QuestManager.QuestStages)saveGameData.SteamDoor;
        theQuests.TalkToDruid = (QuestManager.QuestStages)saveGameData.TalkToDruid;
        theQuests.SapQuest = (QuestManager.QuestStages)saveGameData.SapQuest;
        theQuests.BullEyeQuest = (QuestManager.QuestStages)saveGameData.BullEyeQuest;

        // Inventory etc
        Inventory.hasSword = saveGameData.hasSword;
        Inventory.hasHurley = saveGameData.hasHurley;
        Inventory.hasArgat = saveGameData.hasArgat;
        Inventory.heartPieces = saveGameData.heartPieces;
        Inventory.faeryFound = saveGameData.faeryFound;
        Inventory.oghamsFound = saveGameData.oghamsFound;
        // objectiveNo is set first because the objective text is read from it on the next line.
        Inventory.objectiveNo = saveGameData.objective;
        Inventory.objective = ObjectiveReader.ReadXML(Inventory.objectiveNo);
        FairyCircle.circlesFound = new List<int>();
        FairyCircle.circlesFound = saveGameData.fairyCirlcesFound;
        Language.theLanguage = saveGameData.language;
        HealthLevel.kuHealth = saveGameData.health;
        HealthLevel.maxHealth = saveGameData.maxHealth;
    }

    /// <summary>
    /// Declared without the pause flag, so it reports both pausing and resuming, tagged with the
    /// current scene name.
    /// </summary>
    private void OnApplicationPause()
    {
        string loadedLevel = "Minimized " + Application.loadedLevelName;
        Lumos.Event(loadedLevel);
    }

    private void OnEnable()
    {
        // While enabled, every log message goes to HandleLog.
        Application.RegisterLogCallback(new Application.LogCallback(HandleLog));
    }

    private void OnDisable()
    {
        // RegisterLogCallback holds a single handler, so passing null removes this one.
        Application.RegisterLogCallback(null);
    }

    /// <summary>
    /// Keeps the latest message and stack trace and appends every log type, not only errors, to the
    /// list, dropping the oldest entry past 20.
    /// </summary>
    private void HandleLog(string logString, string stackTrace, LogType type)
    {
        output = logString;
        stack = stackTrace;
        errors.Add(output);
        if (errors.Count > 20)
        {
            errors.RemoveAt(0);
        }
    }
}
