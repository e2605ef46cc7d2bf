/*
 * Draws an in-game level select menu from a list of scene names read from a Resources text asset,
 * and lets the player jump straight into a chosen level. Start loads the names and the save file,
 * applies the saved language and fetches localized menu words. OnGUI then lays out one button per
 * selectable scene every frame. Pressing a button stores the scene's index in the static levelInt,
 * rewrites the save file with its story progress kept and all three items granted, and loads the
 * "start" scene. SaveNames writes the names from ReadNames into the scenenames text file under the
 * project's data path.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Text;

public class LevelSelector : MonoBehaviour
{
    /// <summary>
    /// Used only for its Initialize call before the save file is read; saveGameData keeps what
    /// LoadSaveGame returned so SaveTheGame can carry its quest stages forward.
    /// </summary>
    SaveGame saveGame = new SaveGame();
    SaveGame.SaveGameData saveGameData;

    bool sword = true;
    bool hurley = true;
    bool argat = true;

    /// <summary>
    /// Index into the full scenes array, not the button count, of the level picked here; it starts
    /// at -1.
    /// </summary>
    public static int levelInt = -1;

    public static string levelString;
    string[] languages;
    /// <summary>
    /// Runs parallel to languages: true only at the index whose enum name matches the current
    /// language.
    /// </summary>
    bool[] whichLanguage;

    string[] scenes;
    bool languageButton;
    bool newGameCheck;

    public GUISkin mySkin;
    public Color myColour;
    Texture2D tempTex;

    string continueWord;
    string newGameWord;
    string languageWord;
    string yesWord;
    string noWord;
    string sureWord;
    string backWord;

    /// <summary>
    /// Language.theLanguage is set from the save data before the language arrays are built and
    /// before SetWords fetches the menu text; SetWords then writes languages[0] and languages[1],
    /// so languageCount must be at least two.
    /// </summary>
    void Start()
    {
        scenes = LoadNames();

        saveGame.Initialize();
        saveGameData = SaveGame.LoadSaveGame("savegame.dat");
        Language.theLanguage = saveGameData.language;

        languages = new string[Language.languageCount];
        whichLanguage = new bool[Language.languageCount];


        for (int i = 0; i < Language.languageCount; i++)
        {
            Language.Languages l = (Language.Languages)i;
            languages[i] = l.ToString();
            // Compares enum names as strings, so the entry whose name equals the saved language is
            // marked and every other entry is false.
            if (languages[i] == Language.theLanguage.ToString())
            {

                whichLanguage[i] = true;
            }
            else
            {
                whichLanguage[i] = false;
            }
        }

        myColour = GUI.color;
        SetWords();

    }

    /// <summary>
    /// Looks up each label by its English key; the two language names overwrite the raw enum names
    /// that Start put into languages.
    /// </summary>
    void SetWords()
    {
        continueWord = ReadMenuWords.ReadXML("Continue");
        newGameWord = ReadMenuWords.ReadXML("New Game");
        languageWord = ReadMenuWords.ReadXML("Language");
        languages[0] = ReadMenuWords.ReadXML("English");
        languages[1] = ReadMenuWords.ReadXML("Irish");
        yesWord = ReadMenuWords.ReadXML("Yes");
        noWord = ReadMenuWords.ReadXML("No");
        sureWord = ReadMenuWords.ReadXML("Are You Sure");
        backWord = ReadMenuWords.ReadXML("Back");
    }


    void OnGUI()
    {
        // Lower depth values are drawn on top, so GUI drawn at depth 0 or below covers this menu.
        GUI.depth = 1;
        GUI.skin = mySkin;
        TestMenuStuff();

    }

    /// <summary>
    /// Buttons are laid out in columns of nine. top starts at 1% of the screen height and grows by
    /// 10% per button; after the ninth button (i % 9 == 8) the column moves right by 24% of the
    /// width and top resets. For example, 20 selectable scenes give columns of 9, 9 and 2 buttons
    /// at x = 4%, 28% and 52% of the width.
    /// </summary>
    void TestMenuStuff()
    {
        int top = (int)(Screen.height * 0.01f);
        int middle = (int)(Screen.width * 0.04f);
        if (Application.loadedLevelName.StartsWith("LevelSelector"))
        {
            int i = 0;
            for (int f = 0; f < scenes.Length; f++)
            {
                char[] sceneNameChars = scenes[f].ToString().ToCharArray();
                // Skips menu and utility scenes by name prefix, and any name that starts with a
                // digit; the digit check reads the first character, so each name here needs at
                // least one character.
                if (scenes[f].StartsWith("start") == false && scenes[f].StartsWith("bridge") == false && scenes[f].StartsWith("testMenu") == false && scenes[f].StartsWith("StartMenu") == false && scenes[f].StartsWith("Bridge") == false && scenes[f].StartsWith("intro intro") == false && scenes[f].StartsWith("LevelSelector") == false && char.IsDigit(sceneNameChars[0]) == false && scenes[f].StartsWith("FlyingBirdGameTutorial") == false && scenes[f].StartsWith("FlyingBirdGameEND") == false && scenes[f].StartsWith("Arena") == false)
                {
                    if (GUI.Button(new Rect(middle, top, Screen.width * 0.2f, Screen.height * 0.09f), scenes[f], "smallTextButton"))
                    {
                        Debug.Log("Level Int = " + f);
                        // f, not the button counter i, is stored, so the value indexes the
                        // unfiltered list returned by LoadNames.
                        levelInt = f;
                        // The save is written before leaving this scene, while saveGameData still
                        // holds the loaded values it copies.
                        SaveTheGame();

                        Application.LoadLevel("start");

                    }
                    if (i % 9 == 8)
                    {
                        middle += (int)(Screen.width * 0.24f);
                        top = (int)(Screen.height * 0.01f);

                    }
                    else
                    {
                        top += (int)(Screen.height * 0.1f);
                    }
                    i++;
                }
            }
        }

        // The Back button sits one row below the running top value, always at 4% of the width;
        // when the last column is full, top has just been reset, so the button lands near the top
        // of the screen.
        if (GUI.Button(new Rect(Screen.width * 0.04f, top + (int)(Screen.height * 0.1f), Screen.width * 0.2f, Screen.height * 0.086f), "< " + backWord, "smallTextButton"))
        {
            Application.LoadLevel("StartMenu");
        }
    }

    /// <summary>
    /// Builds a new record from the loaded save. Quest stages, levelToLoad and the best time are
    /// copied. gameStarted and all three item flags are forced true, and health is set to the
    /// maximum. Fairy circles start as an empty list, and the inventory counts come from the static
    /// Inventory values rather than the file.
    /// </summary>
    void SaveTheGame()
    {
        // GetHashCode on an int-based enum returns its numeric value, so each cast back to
        // QuestStages yields the same stage.
        SaveGame.SaveGameData theData = new SaveGame.SaveGameData()
        {
            gameStarted = true,
            levelToLoad = saveGameData.levelToLoad,
            Golem = (SaveGame.QuestStages)saveGameData.Golem.GetHashCode(),
            CharsQuest = (SaveGame.QuestStages)saveGameData.CharsQuest.GetHashCode(),
            KingsQuest = (SaveGame.QuestStages)saveGameData.KingsQuest.GetHashCode(),
            TalkToDruid = (SaveGame.QuestStages)saveGameData.TalkToDruid.GetHashCode(),
            Cliff = (SaveGame.QuestStages)saveGameData.Cliff.GetHashCode(),
            CliffTimeTrial = (SaveGame.QuestStages)saveGameData.CliffTimeTrial.GetHashCode(),
            bestTimeInTimeTrial = saveGameData.bestTimeInTimeTrial,
            OldGate = (SaveGame.QuestStages)saveGameData.OldGate.GetHashCode(),
            GlyphPuzzle = (SaveGame.QuestStages)saveGameData.GlyphPuzzle.GetHashCode(),
            SteamDoor = (SaveGame.QuestStages)saveGameData.SteamDoor.GetHashCode(),
            CropQuest = (SaveGame.QuestStages)saveGameData.CropQuest.GetHashCode(),
            Mainhall = (SaveGame.QuestStages)saveGameData.Mainhall.GetHashCode(),
            ElderHall = (SaveGame.QuestStages)saveGameData.ElderHall.GetHashCode(),
            ElderRD = (SaveGame.QuestStages)saveGameData.ElderRD.GetHashCode(),
            SapQuest = (SaveGame.QuestStages)saveGameData.SapQuest.GetHashCode(),
            BullEyeQuest = (SaveGame.QuestStages)saveGameData.BullEyeQuest.GetHashCode(),

            hasSword = true,
            hasHurley = true,
            hasArgat = true,
            heartPieces = Inventory.heartPieces,
            faeryFound = Inventory.faeryFound,
            oghamsFound = Inventory.oghamsFound,
            objective = Inventory.objectiveNo,
            language = Language.theLanguage,
            fairyCirlcesFound = new List<int>(),
            health = HealthLevel.maxHealth,
            maxHealth = HealthLevel.maxHealth
        };

        SaveGame.SaveTheGame(theData, "savegame.dat");
    }


    /*      Read in the screne names.
     *      This is used for the custom level selector menu.
         (Editor Loads the names from the scenenames.txt)
     *      Playmode loads the names from the asset bundle
     *      (so we have to hard code the names.
     *      The asset bundle contains a "save names" button.
     * 
     */
    static string[] ReadNames()
    {
        // Only lines added between the marker comments fill this list; as written nothing is
        // added, so an empty array is returned.
        List<string> lines = new List<string>();
        // do not change between these comment tags
        // DO NOT REMOVE COMMENTS BELOW
        
        //  AssetBundleMaker.LOADHERETAG
        
        // DO NOT REMOVE COMMENTS ABOVE
        // do not change between these comment tags
        return lines.ToArray();
    }


    /// <summary>
    /// Waits until FileInUse reports the file free, then rewrites Resources/scenenames.txt under
    /// Application.dataPath with one name per line. The scenes field is replaced by the raw
    /// ReadNames result, so the menu then shows those names without the underscore and "Beta"
    /// cleanup that LoadNames applies.
    /// </summary>
    public void SaveNames()
    {

        string filePath = "Resources/scenenames.txt";
        string FilePath = Path.Combine(Application.dataPath, filePath);
        // Polls with no delay, logging on each pass, until opening the file stops throwing.
        while (FileInUse(FilePath))
        {
            Debug.Log("File is in use");
        }
        Debug.Log("File is not in use");

        // FileMode.Create truncates an existing file, so names from an earlier save are not kept.
        using (FileStream stream = new FileStream(FilePath, FileMode.Create))
        {

            using (StreamWriter bw = new StreamWriter(stream))
            {


                try
                {
                    Debug.Log("Saving");
                    scenes = ReadNames();
                    for (int i = 0; i < scenes.Length; i++)
                    {

                        bw.WriteLine(scenes[i]);

                    }


                }
                catch (EndOfStreamException e)
                {
                    Debug.Log("{0} caught and ignored. Using default values." + e.Message);
                }
                finally
                {
                    bw.Close();
                }
            }
            stream.Dispose();
        }
    }



    /// <summary>
    /// Reads the scenenames text asset from Resources and cleans each line: underscores become
    /// spaces and every "Beta" is removed. For example, "Cave_Beta" becomes "Cave Beta" and then
    /// "Cave ", keeping the trailing space.
    /// </summary>
    string[] LoadNames()
    {
        StringBuilder theLine;
        System.IO.StringReader TheReader = null;


        

        List<string> lines = new List<string>();
        TextAsset sceneNamesAsset;
        sceneNamesAsset = (TextAsset) Resources.Load("scenenames", typeof(TextAsset));
        TheReader = new System.IO.StringReader(sceneNamesAsset.text);



        if (TheReader == null)
        {
            Debug.Log("scenenames.txt not found or not readable");
        }
        else
        {
            string line = "";

            while ((line = TheReader.ReadLine()) != null)
            {
                theLine = new StringBuilder(line);
                theLine.Replace("_", " ");
                line = theLine.Replace("Beta", string.Empty).ToString();

                lines.Add(line);

            }

        }

        return lines.ToArray();

    }


    /// <summary>
    /// Treats the file as in use only when opening it throws an IOException. OpenOrCreate creates a
    /// missing file, so a new path reports false and leaves an empty file behind.
    /// </summary>
    static bool FileInUse(string path)
    {
        try
        {
            using (FileStream f = new FileStream(path, FileMode.OpenOrCreate))
            {
                if (f.CanWrite)
                {
                    return false;
                }
            }
        }
        catch (System.IO.IOException e)
        {
            UnityEngine.Debug.Log(e.ToString());
            return true;
        }
        return false;
    }
}
