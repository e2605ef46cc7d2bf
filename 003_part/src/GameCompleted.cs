using UnityEngine;
using System.IO;

/// <summary>
/// Stores on the players hard drive whether the game has been completed
/// </summary>
public class GameCompleted : MonoBehaviour {

	public static readonly string GameCompletedFilename = "dib.dat";
	public static bool gameComplete;


    /// <summary>
    /// Creates the file if it does not exist yet
    /// </summary>
	public static void Init() {
		string filePath = GetFilePath();
			// Only a missing file is written, so an existing completed flag is never reset to
			// false here.
			if (!File.Exists(filePath)) {
				SaveIsComplete(false);
			}
	}

	/// <summary>
	/// Loads whether the game has been completed.
	/// </summary>
    public static bool LoadIsComplete ()
    {

		string filePath = GetFilePath();
		using (FileStream stream = new FileStream(filePath,FileMode.OpenOrCreate,FileAccess.Read))
		{
			using (BinaryReader br = new BinaryReader(stream))
			{
				try 
                {
					// An empty file, such as one just made by OpenOrCreate, throws
					// EndOfStreamException here; gameComplete then keeps its previous static
					// value, false if never set.
					gameComplete = br.ReadBoolean();
				} 
                catch (EndOfStreamException e) 
                {
					Debug.Log("{0} caught and ignored. Using default values." + e.Message + " " + e.StackTrace);
				}
                finally 
                {
					br.Close();
				}
			}
			stream.Dispose();
		}
		return gameComplete;
	}


	/// <summary>
	/// Saves whether the game has been completed.
	/// </summary>
	public static void SaveIsComplete (bool complete) 
	{

		string filePath = GetFilePath();
		// OpenOrCreate does not truncate, so the single flag byte at offset 0 is overwritten in
		// place and the file stays one byte long.
		using (FileStream stream = new FileStream(filePath,FileMode.OpenOrCreate))
		{
			using (BinaryWriter bw = new BinaryWriter(stream))
			{
				try 
				{
					bw.Write(complete);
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
	/// Gets the hard drive file path where we will save the flag
	/// </summary>
	/// <returns>
	/// The file path
	/// </returns>
	private static string GetFilePath() {
		return Path.Combine(Application.persistentDataPath, GameCompletedFilename);
	}
	
	/// <summary>
	/// Test to see if the file is in use
	/// </summary>
	/// <returns>
	/// <c>true</c> if the file is in use.
	/// </returns>
	/// <param name='path'>
	/// The file path.
	/// </param>
	static bool FileInUse (string path){
		// An IOException on opening, such as another process holding the file, counts as in use.
		// Opening also creates the file if it is absent.
		try
		{
			using (FileStream f = new FileStream(path,FileMode.OpenOrCreate)){
				if( f.CanWrite)
				{
					return false;
				}
			}
		}
		catch( System.IO.IOException e )
		{
			Debug.Log( e.ToString() );
			return true;
		}
		return false;
	}
}
