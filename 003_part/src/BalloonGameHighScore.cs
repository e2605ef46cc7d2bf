/*
 * Keeps a five-entry high score table in a binary file under Application.dataPath, stored as
 * parallel arrays with rank 0 as the best. Initialize writes five seed entries, with descending
 * scores, only when the file is missing. CheckHighScore loads the table, remembers the score and
 * level in static fields, and sets the static gotHighScore flag. SaveHighScore loads the table,
 * inserts a new entry at its rank and rewrites the file; every read and write goes through
 * LoadHighScores and SaveHighScores.
 */
using UnityEngine;

using System.IO;

public class BalloonGameHighScore {

	/// <summary>
	/// Each array holds one value per rank and Count is their shared length, so index i in all four
	/// arrays describes the same entry.
	/// </summary>
	public struct HighScoreData
    {
        public string[] PlayerName;
		public string[] TwitterHandle;
		public int[] Score;
		public int[] Level;
		public int Count;

		public HighScoreData(int count)
		{
			PlayerName = new string[count];
			Score = new int[count];
			Level = new int[count];
			TwitterHandle = new string[count];
			this.Count = count;
		}
	}

    /// <summary>
    /// Relative name only; each method joins it onto Application.dataPath before opening the file.
    /// </summary>
    public readonly string HighScoresFilename = ("highscores.dat");
	
	/// <summary>
	/// Static so the values CheckHighScore records outlive the throwaway instance it runs on.
	/// </summary>
	public static int scoreToCheck;
	public static int levelToCheck;

	public static bool gotHighScore = false;
	
	public static void SaveHighScores(HighScoreData data, string filename)
	{
		string path = Path.Combine(Application.dataPath, filename);
		
		// The loop body only logs, so the caller blocks, frame included, until FileInUse can open
		// the file.
		while( FileInUse(path) )
		{
			   Debug.Log("File is in use");
		}
		Debug.Log("File is not in use");	
		//Open the file
		using(FileStream fileStream = new FileStream(path, FileMode.OpenOrCreate))
		{
			using(BinaryWriter writer = new BinaryWriter(fileStream))
			{
				try
				{
					//Save the data
					for (int i = 0; i < 5; i++)
					{	
						// BinaryWriter length-prefixes each string; a null name or handle, as a
						// short file leaves, is written as an empty entry.
						writer.Write(data.PlayerName[i] ?? "");
						writer.Write(data.TwitterHandle[i] ?? "");
						// Each record is two length-prefixed strings followed by two 4-byte ints,
						// and LoadHighScores must read them back in exactly this order.
						writer.Write(data.Score[i]);
						writer.Write(data.Level[i]);
						
					}
				}
				catch (System.IO.EndOfStreamException e)
				{

					Debug.Log("{0} caught and ignored. Using default values." + e.Message);
				}	
				finally
				{
					writer.Close();	
				}
			}
		}
        
	}
	
	public static HighScoreData LoadHighScores(string filename)
	{
		// Entries start as null names and zero scores, and reading stops at the
		// EndOfStreamException catch. A short or new empty file therefore leaves the remaining
		// ranks at zero, so any positive score beats them.
		HighScoreData data = new HighScoreData(5);
		//Load Path
		string path = Path.Combine(Application.dataPath, filename);
		
		//Open Stream
		using(FileStream fileStream = new FileStream(path, FileMode.OpenOrCreate, FileAccess.Read))
		{
			using(BinaryReader reader = new BinaryReader(fileStream))
			{
				try
				{
					//Load data
					for (int i = 0; i < data.Count; i++)
					{	
						data.PlayerName[i] = reader.ReadString();
						data.TwitterHandle[i] = reader.ReadString();
						data.Score[i] = reader.ReadInt32();
						data.Level[i] = reader.ReadInt32();
						Debug.Log(data.PlayerName[i] + " " + data.Score[i] + " " + data.Level[i]);
					}
				}
				catch (System.IO.EndOfStreamException e)
				{
					Debug.Log("{0} caught and ignored. Using default values." + e.Message + " " + e.StackTrace);
				}	
				finally
				{
					reader.Close();
				}
			}
		}

		return data;
	}
	// Use this for initialization
	public void Initialize() {
        string path = Path.Combine(Application.dataPath, HighScoresFilename);
        Debug.Log(path);
    	
    	//Create data file
		if(!File.Exists(path))
		{
			HighScoreData data = new HighScoreData(5);

			data.PlayerName[0] = ("Avery");
			data.TwitterHandle[0] = ("Avery");
			data.Level[0] = 5;
			data.Score[0] = 25;

			data.PlayerName[1] = ("Blake");
			data.TwitterHandle[1] = ("Blake");
			data.Level[1] = 4;
			data.Score[1] = 20;

			data.PlayerName[2] = ("Casey");
			data.TwitterHandle[2] = ("Casey");
			data.Level[2] = 3;
			data.Score[2] = 15;

			data.PlayerName[3] = ("Drew");
			data.TwitterHandle[3] = ("Drew");
			data.Level[3] = 2;
			data.Score[3] = 10;

			data.PlayerName[4] = ("Emery");
			data.TwitterHandle[4] = ("Emery");
			data.Level[4] = 1;
			data.Score[4] = 5;
			
			SaveHighScores(data, HighScoresFilename);

		}

	}

	public void SaveHighScore(int score, int currentLevel, string name, string twitterHandle) {
		HighScoreData data = LoadHighScores(HighScoresFilename);
		int pos = -1;
		// Finds the first rank whose score is strictly lower, so a tie stays below the existing
		// entry. With 25,20,15,10,5 and a score of 18, pos is 2.
		for (int i = 0; i < data.Count; i++)
		{
			if (score > data.Score[i])
			{
				pos = i; 
				break;
			}
				
		}
		if (pos > -1)
		{
			// The loop copies from the bottom up so nothing is overwritten before it moves; the
			// old last entry drops off. Continuing the example, the table becomes 25,20,18,15,10.
			for (int j = data.Count - 1; j > pos; j--)
			{
				data.PlayerName[j] = data.PlayerName[j-1];
				data.TwitterHandle[j] = data.TwitterHandle[j-1];
				data.Score[j] = data.Score[j-1];
				data.Level[j] = data.Level[j-1];
			}
			data.PlayerName[pos] = name;
			data.TwitterHandle[pos] = twitterHandle;
			data.Score[pos] = score;
			// The stored level is one more than the level passed in.
			data.Level[pos] = currentLevel + 1;

			SaveHighScores(data, HighScoresFilename);
		}
	}
	
	/// <summary>
	/// Only reads the file and uses the same strict comparison as SaveHighScore. A true
	/// gotHighScore therefore means SaveHighScore, run against the same file, will insert the
	/// score.
	/// </summary>
	public void CheckHighScore(int score, int currentLevel)
	{
		HighScoreData data = LoadHighScores(HighScoresFilename);
		scoreToCheck = score;
		levelToCheck = currentLevel;
		gotHighScore = false;
		for (int i = 0; i < data.Count; i++)
		{

			if (score > data.Score[i])
			{
				Debug.Log("Got HighScore");
				gotHighScore = true;
				break;
			}
		}
	}
	
	/// <summary>
	/// Returns true only when opening the file throws an IOException; because it opens with
	/// OpenOrCreate, it also creates a missing file.
	/// </summary>
	private static bool FileInUse(string path)
    {
        try
        {
            using(FileStream stream = new FileStream(path, FileMode.OpenOrCreate))
            {
            	if (stream.CanWrite)
            		return false;
            }
        }
        catch( IOException ex )
        {
        	Debug.Log(ex.ToString());
            return true;
        }
        return false;
    }
}
