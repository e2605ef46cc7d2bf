// A plain stand-in of Lumos (an outside analytics service, not rebuilt), written from the scripts'
// calls: Event records the event here, for a host to read, and logs it; nothing is sent anywhere.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

public static class Lumos
{
	// One event as the scripts sent it; value is null when none was given.
	public sealed class Recording
	{
		public readonly string name;
		public readonly float? value;

		internal Recording (string name, float? value) { this.name = name; this.value = value; }
	}

	static readonly List<Recording> recorded = new List<Recording>();

	// Every event so far, oldest first.
	public static readonly ReadOnlyCollection<Recording> Recorded = recorded.AsReadOnly();

	public static void Event (string name) { Record(name, null); }

	public static void Event (string name, float value) { Record(name, value); }

	// For a host: forgets the events recorded so far.
	public static void ClearRecorded () { recorded.Clear(); }

	static void Record (string name, float? value)
	{
		recorded.Add(new Recording(name, value));
		Debug.Log("Lumos event: " + name + (value.HasValue ? " = " + value.Value : ""));
	}
}
