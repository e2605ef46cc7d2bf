// A stand-in for Unity 4's engine (UnityEngine), not the engine itself: the calls a host
// program (the start example, a test) uses to run the scripts in place of Unity.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Host
	{
		internal static readonly List<string> loadedLevels = new List<string>();
		internal static readonly List<AudioClip> sounds = new List<AudioClip>();
		internal static readonly List<object> errors = new List<object>();
		internal static bool quitCalled;

		// Builds a level's objects when it loads (scenes are not written).
		public static Action<string> BuildLevel;

		public static IList<string> LoadedLevels { get { return loadedLevels; } }
		public static IList<AudioClip> SoundsPlayed { get { return sounds; } }
		public static IList<object> Errors { get { return errors; } }
		public static bool QuitCalled { get { return quitCalled; } }
		public static IList<GUIRecord> Drawn { get { return GUI.drawn; } }

		// Back to an empty world at time zero, for a new run.
		public static void Reset ()
		{
			Engine.Clear();
			Physics.Reset();
			Resources.prefabs.Clear();
			Input.held.Clear(); Input.before.Clear(); Input.axes.Clear();
			Input.touches = new Touch[0]; Input.joysticks = new string[0];
			Input.mousePosition = Vector3.zero;
			Input.multiTouchEnabled = false;
			loadedLevels.Clear(); sounds.Clear(); errors.Clear();
			quitCalled = false;
			BuildLevel = null;
			Application.pendingLevel = null;
			Application.level = "";
			Application.logCallback = null;
			GUI.drawn.Clear();
			GUI.typed = null;
			Time.time = 0; Time.deltaTime = 0; Time.frameCount = 0;
			Debug.isDebugBuild = false;
			Screen.width = 1024; Screen.height = 768;
		}

		public static void Step (int frames = 1, float deltaTime = 0.02f)
		{
			for (int i = 0; i < frames; i++) Engine.Frame(deltaTime);
		}

		// Steps frames until the time has passed.
		public static void Run (float seconds, float deltaTime = 0.02f)
		{
			float end = Time.time + seconds;
			while (Time.time < end - 1e-4f) Engine.Frame(deltaTime);
		}

		// Steps frames until the condition holds, waiting in real time for web requests; false if it never does.
		public static bool StepUntil (Func<bool> condition, int maxFrames = 3000, float deltaTime = 0.02f)
		{
			for (int i = 0; i < maxFrames; i++)
			{
				if (condition()) return true;
				foreach (Engine.Routine r in Engine.routines.ToArray())
					if (r.wait is WWW) ((WWW)r.wait).task.Wait(5000);
				Engine.Frame(deltaTime);
			}
			return condition();
		}

		// Loads a level at once, as the first scene of a run.
		public static void LoadLevel (string name)
		{
			Application.LoadLevel(name);
			Application.FinishLoad();
		}

		// ---- input ----
		public static void SetKey (KeyCode key, bool down) { SetKey(Input.KeyName(key), down); }
		public static void SetKey (string name, bool down) { Set(name, down); }
		public static void SetButton (string name, bool down) { Set("button " + name, down); }
		public static void SetMouseButton (int button, bool down) { Set("mouse " + button, down); }
		public static void SetAxis (string name, float value) { Input.axes[name] = value; }
		public static void SetMousePosition (Vector3 position) { Input.mousePosition = position; }
		public static void SetTouches (params Touch[] touches) { Input.touches = touches; }
		public static void SetJoysticks (params string[] names) { Input.joysticks = names; }

		static void Set (string name, bool down) { if (down) Input.held.Add(name); else Input.held.Remove(name); }

		// Presses a key or button for one frame and releases it the next.
		public static void Press (KeyCode key) { SetKey(key, true); Step(); SetKey(key, false); Step(); }
		public static void PressButton (string name) { SetButton(name, true); Step(); SetButton(name, false); Step(); }

		// A mouse click at a screen point (origin bottom left, as Input.mousePosition): down one
		// frame, up the next, then a frame that draws what the click changed.
		public static void Click (Vector2 screenPoint)
		{
			SetMousePosition(screenPoint);
			SetMouseButton(0, true);
			Step();
			SetMouseButton(0, false);
			Step(2);
		}

		// Clicks the button or toggle drawn in the last frame whose text (or texture name) is
		// the label; false if none is drawn.
		public static bool Click (string label)
		{
			GUIRecord r = Find(label);
			if (r == null) return false;
			Click(new Vector2(r.rect.center.x, Screen.height - r.rect.center.y));
			return true;
		}

		public static GUIRecord Find (string label)
		{
			foreach (GUIRecord r in GUI.drawn)
				if ((r.kind == "button" || r.kind == "toggle") && (r.text == label || (r.texture != null && r.texture.name == label))) return r;
			return null;
		}

		// The text typed into the index-th text field drawn in the next frame.
		public static void Type (string text, int field = 0) { GUI.typed = text; GUI.typedField = field; }

		// ---- assets, folders and settings ----

		// A prefab: kept out of the scene (its components wake only in its copies), found by
		// Resources.Load under its name. Children parented to it become part of it.
		public static GameObject NewPrefab (string name)
		{
			GameObject prefab = new GameObject(name, true);
			Resources.prefabs[name] = prefab;
			return prefab;
		}

		public static void SetDataFolders (string persistentDataPath, string dataPath)
		{
			Application.persistentPath = persistentDataPath;
			Application.dataFolder = dataPath;
		}

		public static void SetResourcesFolder (string folder) { Resources.folder = folder; }
		public static void SetScreen (int width, int height) { Screen.width = width; Screen.height = height; }
		public static void SetDebugBuild (bool debug) { Debug.isDebugBuild = debug; }
		public static void SeedRandom (int seed) { Random.rng = new System.Random(seed); }
	}
}
