// A stand-in for Unity 4's engine (UnityEngine), not the engine itself: input as the host sets
// it (keys, buttons, axes, mouse, touches, joysticks); Down and Up hold for one frame.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// The numbers behind these members are not Unity's, where KeyCode.A is 97 and Space is 32, so
	/// casts between KeyCode and int differ here.
	/// </summary>
	public enum KeyCode
	{
		None, A, D, H, P, R, S, Space, Escape, LeftBracket, RightBracket,
		JoystickButton0, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5,
		JoystickButton6, JoystickButton7, JoystickButton8, JoystickButton9, JoystickButton10, JoystickButton11,
		JoystickButton12, JoystickButton13, JoystickButton14, JoystickButton15, JoystickButton16, JoystickButton17,
		JoystickButton18, JoystickButton19,
		Joystick1Button0, Joystick1Button1, Joystick1Button2, Joystick1Button3, Joystick1Button4, Joystick1Button5,
		Joystick1Button6, Joystick1Button7, Joystick1Button8, Joystick1Button9, Joystick1Button10, Joystick1Button11,
		Joystick1Button12, Joystick1Button13, Joystick1Button14, Joystick1Button15, Joystick1Button16, Joystick1Button17,
		Joystick1Button18, Joystick1Button19,
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		readonly Vector2 m_position;
		readonly TouchPhase m_phase;
		readonly int m_tapCount;

		// For the host: a finger at a screen position.
		public Touch (Vector2 position, TouchPhase phase, int tapCount)
		{
			m_position = position; m_phase = phase; m_tapCount = tapCount;
		}

		public Vector2 position { get { return m_position; } }
		public TouchPhase phase { get { return m_phase; } }
		public int tapCount { get { return m_tapCount; } }
	}

	public static class Input
	{
		internal static readonly HashSet<string> held = new HashSet<string>(), before = new HashSet<string>();
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static Touch[] touches = new Touch[0];
		internal static string[] joysticks = new string[0];

		public static bool multiTouchEnabled { get; set; }
		public static Vector3 mousePosition { get; internal set; }

		// Unity's names: "a", "space", "escape", "[", "joystick button 0", "joystick 1 button 0".
		internal static string KeyName (KeyCode key)
		{
			string s = key.ToString();
			if (s.StartsWith("Joystick1Button")) return "joystick 1 button " + s.Substring(15);
			if (s.StartsWith("JoystickButton")) return "joystick button " + s.Substring(14);
			if (key == KeyCode.LeftBracket) return "[";
			if (key == KeyCode.RightBracket) return "]";
			return s.ToLowerInvariant();
		}

		static bool Held (string name, HashSet<string> set)
		{
			if (set.Contains(name)) return true;
			if (name.StartsWith("joystick button "))
				foreach (string h in set) if (h.StartsWith("joystick ") && h.EndsWith(name.Substring(8))) return true;
			return false;
		}

		static bool Down (string name) { return Held(name, held) && !Held(name, before); }
		static bool Up (string name) { return !Held(name, held) && Held(name, before); }

		public static bool GetKey (KeyCode key) { return Held(KeyName(key), held); }
		/// <summary>
		/// An unknown key name gives false in this stub, unlike Unity, which throws
		/// ArgumentException.
		/// </summary>
		public static bool GetKey (string name) { return Held(name, held); }
		public static bool GetKeyDown (KeyCode key) { return Down(KeyName(key)); }
		public static bool GetKeyUp (KeyCode key) { return Up(KeyName(key)); }

		/// <summary>
		/// A button or axis the host never set gives false or 0 here (GetAxis too), unlike Unity,
		/// which throws for names not set up in the Input Manager.
		/// </summary>
		public static bool GetButton (string name) { return held.Contains("button " + name); }
		public static bool GetButtonDown (string name) { return Down("button " + name); }
		public static bool GetButtonUp (string name) { return Up("button " + name); }

		public static bool GetMouseButton (int button) { return held.Contains("mouse " + button); }
		public static bool GetMouseButtonDown (int button) { return Down("mouse " + button); }
		public static bool GetMouseButtonUp (int button) { return Up("mouse " + button); }

		public static float GetAxis (string name)
		{
			float v;
			return axes.TryGetValue(name, out v) ? v : 0;
		}

		public static bool anyKey { get { return held.Count > 0; } }
		public static bool anyKeyDown { get { foreach (string h in held) if (!before.Contains(h)) return true; return false; } }

		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch (int index) { return touches[index]; }
		public static string[] GetJoystickNames () { return (string[])joysticks.Clone(); }

		internal static void EndFrame ()
		{
			before.Clear();
			before.UnionWith(held);
		}
	}
}
