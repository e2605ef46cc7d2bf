/*
 * Persists the game's progress as a flat binary file under Unity's persistent data path.
 * SaveTheGame writes the fields of SaveGameData in one fixed order, and LoadSaveGame reads them
 * back in that same order. The file holds no field names or version marker, so the two methods
 * must always change together. Initialize writes a default save only when no file exists yet,
 * while NewGame overwrites any existing file with the same defaults, and SaveTheGame polls
 * FileInUse until the target file can be opened.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;

public class SaveGame
{
    /// <summary>
    /// Name used by Initialize and NewGame; the static save and load methods take the name as a
    /// parameter instead and combine it with Application.persistentDataPath.
    /// </summary>
    public readonly string SaveGameFilename = "savegame.dat";


    /// <summary>
    /// Stored in the file as its integer value, NotStarted 0 through CompletedMore 3, so reordering
    /// or inserting members changes the meaning of existing saves.
    /// </summary>
    public enum QuestStages { NotStarted, InProgress, Completed, CompletedMore }
    /// <summary>
    /// Value type holding one snapshot of progress; copies are independent except
    /// fairyCirlcesFound, whose list reference is shared between copies.
    /// </summary>
    public struct SaveGameData
    {

       
        public bool gameStarted;
        public string levelToLoad;
        public QuestStages Golem;
        public QuestStages CharsQuest;
        public QuestStages KingsQuest;
        public QuestStages TalkToDruid;
        public QuestStages Cliff;
        public QuestStages CliffTimeTrial;
        /// <summary>
        /// The only double in the record; it takes 8 bytes between CliffTimeTrial and OldGate, so
        /// the loader must read it at exactly that position.
        /// </summary>
        public double bestTimeInTimeTrial;
        public QuestStages OldGate;
        public QuestStages GlyphPuzzle;
        public QuestStages SteamDoor;
        public QuestStages CropQuest;
        public QuestStages Mainhall;
        public QuestStages ElderHall;
        public QuestStages ElderRD;
        public QuestStages SapQuest;
        public QuestStages BullEyeQuest;
        //HERO INVENTORY
        public bool hasSword;
        public bool hasHurley;
        public bool hasArgat;
        public int heartPieces;
        public int oghamsFound;
        public int faeryFound;
        //OBJECTIVES
        public int objective;
        //language
        public Language.Languages language;
        //Health
        public int health;
        public int maxHealth;
       



        //FAIRYCIRCLES

        public List<int> fairyCirlcesFound;

    }
    /// <summary>
    /// Writes every field in declaration order with no header. FileMode.Create truncates an
    /// existing file, so each save replaces the whole record.
    /// </summary>
    public static void SaveTheGame(SaveGameData data, string filename)
    {

        string path = Path.Combine(Application.persistentDataPath, filename);
        // Loops, logging on each pass, until FileInUse can open the path; there is no delay or
        // limit, so the call blocks for as long as another handle keeps the file locked.
        while (FileInUse(path))
        {
            Debug.Log("File is in use");
        }
        using (FileStream fileStream = new FileStream(path, FileMode.Create))
        {

            using (BinaryWriter bw = new BinaryWriter(fileStream))
            {


                try
                {
                    bw.Write(data.gameStarted);
                    // Written length-prefixed, which is the layout ReadString expects.
                    bw.Write(data.levelToLoad);
                    // For an int-backed enum GetHashCode yields the underlying value, so each
                    // quest stage goes out as a 32-bit int that LoadSaveGame casts back after
                    // ReadInt32.
                    bw.Write(data.Golem.GetHashCode());
                    bw.Write(data.CharsQuest.GetHashCode());  
                    bw.Write(data.KingsQuest.GetHashCode());
                    bw.Write(data.TalkToDruid.GetHashCode());
                    bw.Write(data.Cliff.GetHashCode());
                    bw.Write(data.CliffTimeTrial.GetHashCode());  
                    bw.Write(data.bestTimeInTimeTrial);
                    bw.Write(data.OldGate.GetHashCode());
                    bw.Write(data.GlyphPuzzle.GetHashCode());  
                    bw.Write(data.SteamDoor.GetHashCode());
                    bw.Write(data.CropQuest.GetHashCode());
                    bw.Write(data.Mainhall.GetHashCode());  
                    bw.Write(data.ElderHall.GetHashCode());
                    bw.Write(data.ElderRD.GetHashCode());
                    bw.Write(data.SapQuest.GetHashCode());
                    bw.Write(data.BullEyeQuest.GetHashCode());  
                    bw.Write(data.hasSword);
                    bw.Write(data.hasHurley);
                    bw.Write(data.hasArgat);
                    bw.Write(data.heartPieces);
                    bw.Write(data.oghamsFound);
                    bw.Write(data.faeryFound);
                    bw.Write(data.objective);
                    // Read back with ReadInt32 and cast to Language.Languages, so this must stay a
                    // 4-byte write.
                    bw.Write(data.language.GetHashCode());
                    bw.Write(data.health);
                    bw.Write(data.maxHealth);

                    //FAIRYCRICLES
                    if (data.fairyCirlcesFound.Count > 0) {
                        // Circle ids follow maxHealth with no count in front, because the loader
                        // reads ints until the stream ends; this list must therefore stay the last
                        // thing written and must be non-null, as Initialize and NewGame ensure.
                        // For [3, 7] the file ends with the two ints 3 and 7.
                        for (int i = 0; i < data.fairyCirlcesFound.Count; i++)
                        {
                            bw.Write(data.fairyCirlcesFound[i]);
                        }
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
        }
    }


    /// <summary>
    /// Fills a SaveGameData in the order SaveTheGame writes. If the file is shorter than a full
    /// record, reading stops at the first missing field, and that field and every later one keep
    /// their defaults (false, null, 0 or NotStarted).
    /// </summary>
    public static SaveGameData LoadSaveGame(string filename)
    {

        string path = Path.Combine(Application.persistentDataPath, filename);
        SaveGameData gameData = new SaveGameData();
        // OpenOrCreate leaves a fresh empty file when none exists; the first ReadBoolean then hits
        // the end of the stream and the method returns all defaults.
        using (FileStream fileStream = new FileStream(path, FileMode.OpenOrCreate, FileAccess.Read))
        {
            using (BinaryReader br = new BinaryReader(fileStream))
            {
              

                try
                {
                    // Created before any read so the returned list is non-null even when reading
                    // stops at the very first field.
                    gameData.fairyCirlcesFound = new List<int>();
                    gameData.gameStarted = br.ReadBoolean();
                    gameData.levelToLoad = br.ReadString();
                    gameData.Golem = (QuestStages)br.ReadInt32();
                    gameData.CharsQuest = (QuestStages)br.ReadInt32();
                    gameData.KingsQuest = (QuestStages)br.ReadInt32();
                    gameData.TalkToDruid = (QuestStages)br.ReadInt32();
                    gameData.Cliff = (QuestStages)br.ReadInt32();
                    gameData.CliffTimeTrial = (QuestStages)br.ReadInt32();
                    gameData.bestTimeInTimeTrial = br.ReadDouble();
                    gameData.OldGate = (QuestStages)br.ReadInt32();
                    gameData.GlyphPuzzle = (QuestStages)br.ReadInt32();
                    gameData.SteamDoor = (QuestStages)br.ReadInt32();
                    gameData.CropQuest = (QuestStages)br.ReadInt32();
                    gameData.Mainhall = (QuestStages)br.ReadInt32();
                    gameData.ElderHall = (QuestStages)br.ReadInt32();
                    gameData.ElderRD = (QuestStages)br.ReadInt32();
                    gameData.SapQuest = (QuestStages)br.ReadInt32();
                    gameData.BullEyeQuest = (QuestStages)br.ReadInt32();
                    gameData.hasSword = br.ReadBoolean();
                    gameData.hasHurley = br.ReadBoolean();
                    gameData.hasArgat = br.ReadBoolean();
                    gameData.heartPieces = br.ReadInt32();
                    gameData.oghamsFound = br.ReadInt32();
                    gameData.faeryFound = br.ReadInt32();
                    gameData.objective = br.ReadInt32();
                    gameData.language = (Language.Languages)br.ReadInt32();
                    gameData.health = br.ReadInt32();
                    gameData.maxHealth = br.ReadInt32();

                    //FAIRYCRICLES
                    while (true){
                        // The loop has no exit condition and ends only when ReadInt32 throws
                        // EndOfStreamException past the last id; after reading 3 and 7 the third
                        // read throws, leaving the list as [3, 7].
                        int value = br.ReadInt32();
                        Debug.Log("Fairy Cirlc " + value);
                        gameData.fairyCirlcesFound.Add(value);
                    }
                }
                catch (EndOfStreamException e)
                {
                    // Reaching this handler is the normal end of every complete load, since the
                    // fairy circle loop always reads past the end of the file.
                    Debug.Log("{0} caught and ignored. Using default values." + e.Message + " " + e.StackTrace);
                }

                finally
                {

                    br.Close();

                }
            }
        }
        return gameData;

    }

    // Use this for initialization
    public void Initialize()
    {


        // Creates the default save only on first run; an existing file is left untouched whatever
        // its contents.
        string path = Path.Combine(Application.persistentDataPath, SaveGameFilename);
        if (!File.Exists(path))
        {
            SaveGameData data = new SaveGameData();
            data.levelToLoad = "intro_intro_Beta";
            // initial game setup
            data.gameStarted = false;

            data.Golem = QuestStages.NotStarted;
            data.CharsQuest = QuestStages.NotStarted;
            data.KingsQuest = QuestStages.NotStarted;
            data.TalkToDruid = QuestStages.NotStarted;
            data.Cliff = QuestStages.NotStarted;
            data.CliffTimeTrial = QuestStages.NotStarted;
            data.bestTimeInTimeTrial = 20;
            data.OldGate = QuestStages.NotStarted;
            data.GlyphPuzzle = QuestStages.NotStarted;
            data.SteamDoor = QuestStages.NotStarted;
            data.CropQuest = QuestStages.NotStarted;
            data.Mainhall = QuestStages.NotStarted;
            data.ElderHall = QuestStages.NotStarted;
            data.ElderRD = QuestStages.NotStarted;
            data.SapQuest = QuestStages.NotStarted;
            data.BullEyeQuest = QuestStages.NotStarted;
            //HERO INVENTORY
            data.hasSword = false;
            data.hasHurley = false;
            data.hasArgat = false;
            data.heartPieces = 0;
            data.oghamsFound = 0;
			data.faeryFound = 0;
            //OBJECTIVES
            data.objective = 0;

            //LANGUAGE
            data.language = Language.Languages.English;

            //HEALTH
            data.health = HealthLevel.kuHealth;
            // Health defaults take HealthLevel's static values as they are at the moment of the
            // call.
            data.maxHealth = HealthLevel.maxHealth;


            //FAIRYCORCLES

            data.fairyCirlcesFound =  new List<int>();

            // Writes the defaults so that later LoadSaveGame calls find a complete record rather
            // than an empty file.
            SaveTheGame(data, SaveGameFilename);

        }

    }

    /// <summary>
    /// Unlike Initialize, overwrites any existing save unconditionally; its defaults differ only in
    /// language, which keeps the current Language.theLanguage instead of resetting to English.
    /// </summary>
    public void NewGame()
    {


        string path = Path.Combine(Application.persistentDataPath, SaveGameFilename);
        SaveGameData data = new SaveGameData();
        data.levelToLoad = "intro_intro_Beta";
        // initial game setup
        data.gameStarted = false;

        data.Golem = QuestStages.NotStarted;
        data.CharsQuest = QuestStages.NotStarted;
        data.KingsQuest = QuestStages.NotStarted;
        data.TalkToDruid = QuestStages.NotStarted;
        data.Cliff = QuestStages.NotStarted;
        data.CliffTimeTrial = QuestStages.NotStarted;
        data.bestTimeInTimeTrial = 20;
        data.OldGate = QuestStages.NotStarted;
        data.GlyphPuzzle = QuestStages.NotStarted;
        data.SteamDoor = QuestStages.NotStarted;
        data.CropQuest = QuestStages.NotStarted;
        data.Mainhall = QuestStages.NotStarted;
        data.ElderHall = QuestStages.NotStarted;
        data.ElderRD = QuestStages.NotStarted;
        data.SapQuest = QuestStages.NotStarted;
        data.BullEyeQuest = QuestStages.NotStarted;
        //HERO INVENTORY
        data.hasSword = false;
        data.hasHurley = false;
        data.hasArgat = false;
        data.heartPieces = 0;
        data.oghamsFound = 0;
        data.faeryFound = 0;
        //OBJECTIVES
        data.objective = 0;


        // LANGUAGE
        data.language = Language.theLanguage;

        //HEALTH
        data.health = HealthLevel.kuHealth;
        data.maxHealth = HealthLevel.maxHealth;

        //FAIRYCORCLES

        data.fairyCirlcesFound =  new List<int>();


        SaveTheGame(data, SaveGameFilename);

    }


    /// <summary>
    /// Reports the file as in use only when opening it throws IOException. OpenOrCreate also
    /// creates the file if it is missing, and the stream is closed again before the method returns.
    /// </summary>
    static bool FileInUse(string path)
    {
        try
        {
            using (System.IO.FileStream fs = new System.IO.FileStream(path, FileMode.OpenOrCreate))
            {
                // Any stream that opens counts as free whether or not CanWrite is true, since both
                // paths after a successful open return false.
                if (fs.CanWrite)
                    return false;
            }
        }
        catch (System.IO.IOException e)
        {
            Debug.Log(e.ToString());
            return true;
        }
        return false;
    }

}
