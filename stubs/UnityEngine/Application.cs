// A stand-in for Unity 4's engine (UnityEngine), not the engine itself: levels, data folders,
// Resources, time, logging, the screen and WWW.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>
	/// Unlike Unity, levels are built by Host.BuildLevel rather than loaded from scenes, and the
	/// build list comes from a Resources text asset.
	/// </summary>
	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Application
	{
		public delegate void LogCallback (string condition, string stackTrace, LogType type);

		internal static LogCallback logCallback;
		internal static string pendingLevel;
		internal static string level = "";
		internal static string persistentPath = Path.Combine(Directory.GetCurrentDirectory(), "persistentData");
		internal static string dataFolder = Path.Combine(Directory.GetCurrentDirectory(), "data");

		/// <summary>
		/// Unlike Unity's per-platform folders, both sit under the working directory and are
		/// created when read.
		/// </summary>
		public static string persistentDataPath { get { Directory.CreateDirectory(persistentPath); return persistentPath; } }
		public static string dataPath { get { Directory.CreateDirectory(dataFolder); return dataFolder; } }

		public static string loadedLevelName { get { return level; } }
		public static int loadedLevel { get { return SceneNames().IndexOf(level); } }
		public static int levelCount { get { return SceneNames().Count; } }
		public static bool isLoadingLevel { get { return pendingLevel != null; } }

		// The build list: the Resources text asset "scenenames", one scene a line.
		internal static List<string> SceneNames ()
		{
			List<string> names = new List<string>();
			TextAsset asset = Resources.Load("scenenames", typeof(TextAsset)) as TextAsset;
			if (asset != null)
				foreach (string line in asset.text.Split('\n'))
					if (line.Trim().Length > 0) names.Add(line.Trim());
			return names;
		}

		/// <summary>
		/// Any name is accepted here, while Unity reports an error for a level missing from the
		/// build settings.
		/// </summary>
		public static void LoadLevel (string name) { pendingLevel = name; }

		public static void LoadLevel (int index)
		{
			List<string> names = SceneNames();
			if (index < 0 || index >= names.Count) { Debug.LogError("Level index " + index + " is not in the build list"); return; }
			pendingLevel = names[index];
		}

		// At the end of the frame: the old level goes, the host builds the new one, and the
		// objects are told it has loaded.
		internal static void FinishLoad ()
		{
			if (pendingLevel == null) return;
			string name = pendingLevel;
			Engine.Unload();
			level = name;
			pendingLevel = null;
			Host.loadedLevels.Add(name);
			if (Host.BuildLevel != null) Host.BuildLevel(name);
			int index = loadedLevel;
			foreach (GameObject go in Engine.Live())
				foreach (Component c in go.components.ToArray()) Engine.Call(c, "OnLevelWasLoaded", index);
		}

		/// <summary>
		/// Only sets a flag for the host; Unity would close the player.
		/// </summary>
		public static void Quit () { Host.quitCalled = true; }

		public static void RegisterLogCallback (LogCallback handler) { logCallback = handler; }
	}

	public static class Debug
	{
		public static bool isDebugBuild { get; internal set; }

		public static void Log (object message) { Write(message == null ? "Null" : message.ToString(), LogType.Log); }
		internal static void LogError (object message) { Write(message.ToString(), LogType.Error); }
		internal static void LogException (Exception e) { Host.errors.Add(e); Write(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace, LogType.Exception); }

		static void Write (string text, LogType type)
		{
			Console.WriteLine(text);
			if (type != LogType.Log) Host.errors.Add(text);
			// A callback that throws is not called again for its own exception, as in Unity.
			Application.LogCallback callback = Application.logCallback;
			if (callback == null) return;
			Application.logCallback = null;
			// The stack trace is always empty here, where Unity passes one.
			try { callback(text, "", type); }
			catch (Exception e) { Console.WriteLine(e); }
			finally { if (Application.logCallback == null) Application.logCallback = callback; }
		}

		public static void DrawLine (Vector3 start, Vector3 end) { }
		public static void DrawLine (Vector3 start, Vector3 end, Color color) { }
		public static void DrawRay (Vector3 start, Vector3 dir, Color color) { }
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		internal static int frameCount;
	}

	public sealed class Screen
	{
		public static int width { get; internal set; }
		public static int height { get; internal set; }
		public static bool showCursor { get; set; }

		/// <summary>
		/// A fixed size, not the real screen's.
		/// </summary>
		static Screen () { width = 1024; height = 768; showCursor = true; }
	}

	public static class Profiler
	{
		public static uint usedHeapSize { get { return (uint)GC.GetTotalMemory(false); } }
	}

	public class TextAsset : Object
	{
		readonly string m_text;

		public TextAsset (string text) { m_text = text; }

		public string text { get { return m_text; } }
	}

	public static class Resources
	{
		internal static string folder = Path.Combine(AppContext.BaseDirectory, "Resources");
		internal static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

		public static Object Load (string path) { return Load(path, typeof(Object)); }

		public static Object Load (string path, Type type)
		{
			GameObject prefab;
			if (type.IsAssignableFrom(typeof(GameObject)) && prefabs.TryGetValue(path, out prefab)) return prefab;
			if (type.IsAssignableFrom(typeof(TextAsset)) && Directory.Exists(folder))
				foreach (string file in Directory.GetFiles(folder, path + ".*"))
					return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileNameWithoutExtension(file) };
			return null;
		}

		/// <summary>
		/// Frees nothing; Unity's returns an AsyncOperation.
		/// </summary>
		public static void UnloadUnusedAssets () { }
	}

	public sealed class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField (string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
		public void AddField (string fieldName, int i) { AddField(fieldName, i.ToString()); }
	}

	// A real request: GET, or POST with a form's fields. UNITY_WWW_SERVER (such as
	// http://127.0.0.1:5080) sends every http(s) request to that server, keeping the path.
	public sealed class WWW
	{
		static readonly HttpClient client = new HttpClient();
		internal readonly Task task;
		string m_text, m_error;

		public WWW (string url) : this(url, null) { }

		public WWW (string url, WWWForm form)
		{
			if (url.StartsWith("file://"))
			{
				try { m_text = File.ReadAllText(url.Substring(7)); }
				catch (Exception e) { m_error = e.Message; }
				task = Task.CompletedTask;
				return;
			}
			task = Request(Redirect(url), form);
		}

		internal static string Redirect (string url)
		{
			string server = Environment.GetEnvironmentVariable("UNITY_WWW_SERVER");
			if (string.IsNullOrEmpty(server) || !Uri.IsWellFormedUriString(url, UriKind.Absolute)) return url;
			return server.TrimEnd('/') + new Uri(url).PathAndQuery;
		}

		async Task Request (string url, WWWForm form)
		{
			try
			{
				HttpResponseMessage response = form == null
					? await client.GetAsync(url)
					: await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
				string body = await response.Content.ReadAsStringAsync();
				if (response.IsSuccessStatusCode) m_text = body;
				else m_error = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception e)
			{
				m_error = e.Message;
			}
		}

		internal bool isDone { get { return task.IsCompleted; } }
		public string text { get { return isDone ? m_text ?? "" : ""; } }
		public string error { get { return isDone ? m_error : null; } }

		/// <summary>
		/// The version is ignored and nothing is cached, unlike Unity.
		/// </summary>
		public static WWW LoadFromCacheOrDownload (string url, int version) { return new WWW(url); }

		public static string EscapeURL (string s) { return Uri.EscapeDataString(s).Replace("%20", "+"); }
	}
}
