// A plain stand-in of GooglePlayDownloader (an outside Android plug-in, not rebuilt), written from the
// scripts' calls: public settings say whether this is an Android device and which folder holds the
// expansion (.obb) files; the paths are looked up there, and FetchOBB only logs and counts the request.
using System.IO;
using UnityEngine;

public static class GooglePlayDownloader
{
	// Settings for a host: false and null (not an Android device) unless set.
	public static bool OnAndroidDevice;
	public static string ExpansionFolder;

	// How many times FetchOBB was called.
	public static int FetchRequests;

	public static bool RunningOnAndroid () { return OnAndroidDevice; }

	public static string GetExpansionFilePath () { return OnAndroidDevice ? ExpansionFolder : null; }

	public static string GetMainOBBPath (string expansionFilePath) { return Find(expansionFilePath, "main."); }

	public static string GetPatchOBBPath (string expansionFilePath) { return Find(expansionFilePath, "patch."); }

	public static void FetchOBB ()
	{
		FetchRequests++;
		Debug.Log("GooglePlayDownloader: download of the expansion files asked for");
	}

	// The first file in the folder (by name) that starts with the prefix and ends with ".obb", or null.
	static string Find (string folder, string prefix)
	{
		if (!OnAndroidDevice || folder == null || !Directory.Exists(folder)) return null;
		string[] files = Directory.GetFiles(folder);
		System.Array.Sort(files, System.StringComparer.Ordinal);
		foreach (string file in files)
		{
			string name = Path.GetFileName(file);
			if (name.StartsWith(prefix, System.StringComparison.Ordinal) && name.EndsWith(".obb", System.StringComparison.Ordinal)) return file;
		}
		return null;
	}
}
