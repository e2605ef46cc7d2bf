using System;
using System.Globalization;
using UnityEngine;

// Starts the game at its main menu and plays it from standard input, a line at a time: the label
// of a drawn button clicks it, a key name (Escape, Space...) presses it, a number waits that many
// seconds; end of input stops. After each, it prints what the menu draws and the level loaded.
public static class Program
{
	public static void Main ()
	{
		Host.BuildLevel = name => { if (name == "StartMenu") StartMenuLevel.Build(); };
		Host.LoadLevel("StartMenu");
		Host.Step();
		Show();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			float seconds;
			KeyCode key;
			if (line.Length == 0) continue;
			if (float.TryParse(line, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) Host.Run(seconds);
			else if (Host.Click(line)) { }
			else if (Enum.TryParse(line, true, out key)) Host.Press(key);
			else Console.WriteLine("> no button or key named " + line);
			Show();
		}
	}

	static void Show ()
	{
		Console.WriteLine("> level: " + Application.loadedLevelName + (Host.QuitCalled ? " (quit)" : ""));
		foreach (GUIRecord r in Host.Drawn)
			if (r.text != null) Console.WriteLine("> " + r.kind + (r.enabled ? "" : " (disabled)") + ": " + r.text);
	}
}
