/*
 * Keeps a completed flag, high score and highest wave for each of four arenas in a static array,
 * and saves them to a binary file under Application.persistentDataPath. Entries are written back
 * to back in array order, each a bool then two Int32s, and LoadHighScores reads them in the same
 * order. InitialiseFile writes a zeroed file when none exists or when reset is asked for, so a
 * file is there to load. CheckScore changes memory only, so SaveHighScores must follow to keep the
 * result.
 */
using UnityEngine;
using System.IO;

public static class CombatArenaHighScore
{
 
    public static readonly string CombatArenaFilename = "combatarenahighscore.dat";


    public struct CombatArenaHighScoreData
    {
        public bool completed;
        public int highScore;
        public int highestWave;
    }

    /// <summary>
    /// Four entries; at 1 byte per bool and 4 per int, each entry takes 9 bytes and the file 36.
    /// </summary>
    public static CombatArenaHighScoreData[] arenas = new CombatArenaHighScoreData[4];


    public static void LoadHighScores()
    {
        string combatArenaPath = Path.Combine(Application.persistentDataPath, CombatArenaFilename);

        using (FileStream stream = new FileStream(combatArenaPath, FileMode.Open, FileAccess.Read))
        using (BinaryReader reader = new BinaryReader(stream))
        {
            // If the file ends early, reading stops at that entry: earlier entries take file
            // values and later ones keep their in-memory values.
            try
            {
                 for (int i = 0; i < arenas.Length; i++)
                 {
                    arenas[i].completed = reader.ReadBoolean();
                     arenas[i].highScore = reader.ReadInt32();
                    arenas[i].highestWave = reader.ReadInt32();
                 }
             }
            catch (EndOfStreamException exception)
            {
                Debug.Log("{0} caught and ignored. Using default values." + exception.Message + " " + exception.StackTrace);
            }
            finally
            {
                 reader.Close();
             }
        }

    }

    public static void SaveHighScores()
    {
        string combatArenaPath = Path.Combine(Application.persistentDataPath, CombatArenaFilename);

        // Spins until FileInUse reports the file can be opened.
        while (FileInUse(combatArenaPath))
        {
            // Do nothing until the file is freed up.
            Debug.Log("File is in use");
        }
        // FileMode.Create truncates the file, so each save rewrites the whole table.
        using (FileStream stream = new FileStream(combatArenaPath, FileMode.Create))
        using (BinaryWriter writer = new BinaryWriter(stream))
        {
 
            {

                try
                 {
                    for (int i = 0; i < arenas.Length; i++)
                     {
                         writer.Write(arenas[i].completed);
                        writer.Write(arenas[i].highScore);
                        writer.Write(arenas[i].highestWave);
                    }
                }
                catch (EndOfStreamException exception)
                {
                     Debug.Log("{0} caught and ignored. Using default values." + exception.Message);
                }
                finally
                {
                    writer.Close();
                }
            }
        }
    }

    /// <summary>
    /// Replaces the arena's best only on a strictly greater score and reports whether it did; arena
    /// must be 0 to 3.
    /// </summary>
    public static bool CheckScore(int score, int arena)
    {
        if (score > arenas[arena].highScore)
        {
            arenas[arena].highScore = score;
            return true;
        }
        return false;
    }

     public static void InitialiseFile(bool reset)
     {
         string combatArenaPath = Path.Combine(Application.persistentDataPath, CombatArenaFilename);
 
         // With reset true, every entry is zeroed in memory and on disk even if the file exists.
         if (!File.Exists(combatArenaPath) || reset == true)
         {
            for (int i = 0; i < arenas.Length; i++)
            {
                arenas[i].completed = false;
                arenas[i].highScore = 0;
                arenas[i].highestWave = 0;
            }
            SaveHighScores();
         }
     }
 
    /// <summary>
    /// A missing file or a successful open counts as free; only an IOException on opening counts as
    /// in use.
    /// </summary>
    private static bool FileInUse(string path)
    {
        if (!File.Exists(path))
        {
            return false;
        }
        try
        {
            using (FileStream stream = new FileStream(path, FileMode.Open))
            {
                if (stream.CanWrite)
                {
                    return false;
                }
            }
        }

        catch (IOException exception)
        {
            Debug.Log(exception.ToString());
            return true;
        }
        return false;
    }
}
