// A stand-in for Unity 4's engine (UnityEngine), not the engine itself: immediate-mode GUI.
// Nothing is rendered; what OnGUI draws is recorded for the host (Host.Drawn), and buttons,
// toggles and sliders answer the host's mouse in the frame it is released (after a press on them) or held.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

	public class Texture : Object
	{
		internal int w, h;

		public int width { get { return w; } }
		public int height { get { return h; } }
	}

	public class Texture2D : Texture
	{
		internal Color[] pixels;

		public Texture2D (int width, int height) { w = width; h = height; pixels = new Color[width * height]; }

		/// <summary>
		/// Unity clamps or repeats coordinates that lie outside the texture, according to its wrap
		/// mode; this stub ignores them instead.
		/// </summary>
		public void SetPixel (int x, int y, Color color) { if (x >= 0 && y >= 0 && x < w && y < h) pixels[y * w + x] = color; }
		public void Apply () { }
	}

	public class Font : Object { }

	public class GUIContent
	{
		internal string text;

		public GUIContent (string text) { this.text = text; }
	}

	public class GUIStyleState
	{
		public Texture2D background { get; set; }
	}

	public class GUIStyle
	{
		internal string styleName = "";

		public GUIStyleState normal { get; set; }
		public GUIStyleState hover { get; set; }
		public GUIStyleState active { get; set; }
		public float fixedWidth { get; set; }
		public float fixedHeight { get; set; }
		public Font font { get; set; }

		public GUIStyle () { normal = new GUIStyleState(); hover = new GUIStyleState(); active = new GUIStyleState(); }

		// A plain figure: 20 pixels a line, about 8 pixels a character.
		public float CalcHeight (GUIContent content, float width)
		{
			if (fixedHeight > 0) return fixedHeight;
			int perLine = System.Math.Max(1, (int)(width / 8));
			int lines = 0;
			foreach (string line in (content.text ?? "").Split('\n')) lines += 1 + line.Length / perLine;
			return lines * 20;
		}

		public static implicit operator GUIStyle (string name) { return GUI.skin.GetStyle(name); }
	}

	public class GUISkin : Object
	{
		readonly Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>();

		public Font font { get; set; }
		public GUIStyle button { get { return GetStyle("button"); } set { styles["button"] = value; } }
		public GUIStyle verticalSliderThumb { get { return GetStyle("verticalsliderthumb"); } set { styles["verticalsliderthumb"] = value; } }

		public GUIStyle GetStyle (string styleName)
		{
			GUIStyle style;
			if (!styles.TryGetValue(styleName.ToLowerInvariant(), out style))
				styles[styleName.ToLowerInvariant()] = style = new GUIStyle { styleName = styleName };
			return style;
		}
	}

	// What OnGUI drew, for the host to read.
	public sealed class GUIRecord
	{
		public string kind;
		public Rect rect;
		public string text;
		public Texture texture;
		// The part of rect that the groups it is drawn in leave visible (a group clips, as in Unity).
		public Rect visible;
		public GUIStyle style;
		public Color color;
		public bool enabled;
		public float value;
	}

	public static class GUI
	{
		static GUISkin defaultSkin = new GUISkin();
		internal static List<GUIRecord> drawn = new List<GUIRecord>();
		static readonly List<Vector2> groups = new List<Vector2>();
		static readonly List<Rect> clips = new List<Rect>();
		internal static string typed;
		internal static int typedField, textFields;
		// The buttons (script and rect) the mouse went down on: as Unity's hot control, a button
		// fires only on a release over it after a press that began on it.
		static readonly List<KeyValuePair<object, Rect>> hot = new List<KeyValuePair<object, Rect>>();
		static object script;

		public static Color color { get; set; }
		public static Color backgroundColor { get; set; }
		/// <summary>
		/// Unlike Unity, neither depth nor matrix is applied to drawing or to mouse tests: records
		/// keep their untransformed rects, and buttons test the raw pointer.
		/// </summary>
		public static int depth { get; set; }
		public static bool enabled { get; set; }
		public static Matrix4x4 matrix { get; set; }
		static GUISkin m_skin;

		// No skin is the default skin, as in Unity.
		public static GUISkin skin { get { return m_skin; } set { m_skin = value ?? defaultSkin; } }

		static GUI () { BeginFrame(); skin = defaultSkin; }

		internal static void BeginFrame ()
		{
			drawn = new List<GUIRecord>();
			color = Color.white;
			backgroundColor = Color.white;
			enabled = true;
			matrix = Matrix4x4.identity;
			textFields = 0;
			if (Input.GetMouseButtonDown(0)) hot.Clear();
		}

		internal static void BeginScript (object owner)
		{
			script = owner;
			skin = defaultSkin;
			depth = 0;
			groups.Clear();
			clips.Clear();
			GUILayout.Reset();
		}

		internal static void EndFrame () { typed = null; if (Input.GetMouseButtonUp(0)) hot.Clear(); }

		static Vector2 Offset () { return groups.Count == 0 ? Vector2.zero : groups[groups.Count - 1]; }

		// The part of a screen rect inside the innermost group, or all of it outside groups.
		static Rect Clip (Rect r)
		{
			if (clips.Count == 0) return r;
			Rect c = clips[clips.Count - 1];
			float x = System.Math.Max(r.x, c.x), y = System.Math.Max(r.y, c.y);
			return new Rect(x, y, System.Math.Max(0, System.Math.Min(r.x + r.width, c.x + c.width) - x), System.Math.Max(0, System.Math.Min(r.y + r.height, c.y + c.height) - y));
		}

		internal static GUIRecord Record (string kind, Rect rect, string text, Texture texture, GUIStyle style)
		{
			Vector2 o = Offset();
			GUIRecord r = new GUIRecord { kind = kind, rect = new Rect(rect.x + o.x, rect.y + o.y, rect.width, rect.height),
				text = text, texture = texture, style = style, color = color, enabled = enabled };
			r.visible = Clip(r.rect);
			drawn.Add(r);
			return r;
		}

		static Vector2 Pointer () { return new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y); }

		static bool Released (GUIRecord r)
		{
			if (!r.enabled || !r.rect.Contains(Pointer())) return false;
			KeyValuePair<object, Rect> key = new KeyValuePair<object, Rect>(script, r.rect);
			if (Input.GetMouseButtonDown(0)) hot.Add(key);
			return Input.GetMouseButtonUp(0) && hot.Contains(key);
		}

		static bool Pressed (GUIRecord r) { return r.enabled && Input.GetMouseButton(0) && r.rect.Contains(Pointer()); }

		public static void Label (Rect position, string text) { Record("label", position, text, null, null); }
		public static void Label (Rect position, string text, GUIStyle style) { Record("label", position, text, null, style); }
		public static void Label (Rect position, GUIContent content, GUIStyle style) { Record("label", position, content.text, null, style); }
		public static void Label (Rect position, Texture image) { Record("label", position, null, image, null); }
		public static void Box (Rect position, string text) { Record("box", position, text, null, null); }
		public static void Box (Rect position, string text, GUIStyle style) { Record("box", position, text, null, style); }

		public static void DrawTexture (Rect position, Texture image) { Record("texture", position, null, image, null); }
		/// <summary>
		/// These overloads ignore scaleMode, alphaBlend and imageAspect, so every texture is
		/// recorded exactly as the plain DrawTexture(position, image) call would record it.
		/// </summary>
		public static void DrawTexture (Rect position, Texture image, ScaleMode scaleMode) { DrawTexture(position, image); }
		public static void DrawTexture (Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) { DrawTexture(position, image); }
		public static void DrawTexture (Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect) { DrawTexture(position, image); }

		public static bool Button (Rect position, string text) { return Button(position, text, null); }
		public static bool Button (Rect position, string text, GUIStyle style) { return Released(Record("button", position, text, null, style)); }
		public static bool Button (Rect position, Texture image) { return Button(position, image, null); }
		public static bool Button (Rect position, Texture image, GUIStyle style) { return Released(Record("button", position, null, image, style)); }

		public static bool Toggle (Rect position, bool value, string text)
		{
			GUIRecord r = Record("toggle", position, text, null, null);
			r.value = value ? 1 : 0;
			return Released(r) ? !value : value;
		}

		public static float VerticalSlider (Rect position, float value, float topValue, float bottomValue)
		{
			GUIRecord r = Record("slider", position, null, null, null);
			if (Pressed(r))
				value = topValue + (bottomValue - topValue) * Mathf.Clamp01((Pointer().y - r.rect.y) / r.rect.height);
			r.value = value;
			return value;
		}

		// The host's typing (Host.Type) goes into the text field it names, counted in drawing order.
		public static string TextField (Rect position, string text) { return TextField(position, text, int.MaxValue); }

		public static string TextField (Rect position, string text, int maxLength)
		{
			if (typed != null && textFields == typedField) text = typed.Length > maxLength ? typed.Substring(0, maxLength) : typed;
			textFields++;
			Record("textfield", position, text, null, null);
			return text;
		}

		/// <summary>
		/// Neither method does anything in this stub, unlike Unity, where they name controls and
		/// move keyboard focus to them. Host typing reaches a text field only through its index in
		/// drawing order.
		/// </summary>
		public static void SetNextControlName (string name) { }
		public static void FocusControl (string name) { }

		public static void BeginGroup (Rect position)
		{
			Vector2 o = Offset();
			groups.Add(new Vector2(o.x + position.x, o.y + position.y));
			clips.Add(Clip(new Rect(o.x + position.x, o.y + position.y, position.width, position.height)));
		}

		public static void BeginGroup (Rect position, Texture image)
		{
			Record("texture", position, null, image, null);
			BeginGroup(position);
		}

		public static void EndGroup ()
		{
			if (groups.Count > 0) groups.RemoveAt(groups.Count - 1);
			if (clips.Count > 0) clips.RemoveAt(clips.Count - 1);
		}
	}

	public static class GUIUtility
	{
		public static void RotateAroundPivot (float angle, Vector2 pivotPoint)
		{
			float a = angle * Mathf.Deg2Rad, c = (float)System.Math.Cos(a), s = (float)System.Math.Sin(a);
			Matrix4x4 r = Matrix4x4.identity;
			r.m00 = c; r.m01 = -s; r.m10 = s; r.m11 = c;
			r.m03 = pivotPoint.x - c * pivotPoint.x + s * pivotPoint.y;
			r.m13 = pivotPoint.y - s * pivotPoint.x - c * pivotPoint.y;
			GUI.matrix = Matrix4x4.Multiply(r, GUI.matrix);
		}
	}

	public sealed class GUILayoutOption
	{
		internal string kind;
		internal float value;
	}

	// Plain automatic layout: controls are placed one after another, down a vertical group and
	// across a horizontal one, each as large as its options, its style or its texture say.
	public static class GUILayout
	{
		sealed class Group
		{
			internal bool horizontal;
			internal Vector2 origin, cursor;
			internal float width, height;
		}

		static readonly List<Group> stack = new List<Group>();
		internal static Rect last;

		internal static void Reset () { stack.Clear(); stack.Add(new Group()); }

		static Group Top { get { if (stack.Count == 0) Reset(); return stack[stack.Count - 1]; } }

		static Rect Place (float w, float h)
		{
			Group g = Top;
			Rect r = new Rect(g.cursor.x, g.cursor.y, w, h);
			if (g.horizontal) g.cursor.x += w; else g.cursor.y += h;
			g.width = System.Math.Max(g.width, g.cursor.x - g.origin.x);
			g.height = System.Math.Max(g.height, g.cursor.y - g.origin.y);
			if (g.horizontal) g.height = System.Math.Max(g.height, h); else g.width = System.Math.Max(g.width, w);
			last = r;
			return r;
		}

		static Rect Size (Texture image, GUIStyle style, GUILayoutOption[] options)
		{
			float w = image != null && image.width > 0 ? image.width : 100, h = image != null && image.height > 0 ? image.height : 20;
			if (style != null && style.fixedWidth > 0) w = style.fixedWidth;
			if (style != null && style.fixedHeight > 0) h = style.fixedHeight;
			foreach (GUILayoutOption o in options)
			{
				if (o.kind == "width") w = o.value;
				else if (o.kind == "height") h = o.value;
				else if (o.kind == "maxwidth") w = System.Math.Min(w, o.value);
				else if (o.kind == "maxheight") h = System.Math.Min(h, o.value);
			}
			return Place(w, h);
		}

		static void Begin (bool horizontal)
		{
			Group parent = Top;
			Group g = new Group { horizontal = horizontal, origin = parent.cursor, cursor = parent.cursor };
			stack.Add(g);
		}

		static void End ()
		{
			if (stack.Count < 2) return;
			Group g = Top;
			stack.RemoveAt(stack.Count - 1);
			Place(g.width, g.height);
		}

		public static void BeginArea (Rect screenRect)
		{
			Group g = new Group { origin = new Vector2(screenRect.x, screenRect.y) };
			g.cursor = g.origin;
			stack.Add(g);
		}

		public static void EndArea () { if (stack.Count > 1) stack.RemoveAt(stack.Count - 1); }
		/// <summary>
		/// The layout options passed here are ignored, unlike Unity. The group takes the size of
		/// whatever is placed inside it.
		/// </summary>
		public static void BeginHorizontal (params GUILayoutOption[] options) { Begin(true); }
		public static void EndHorizontal () { End(); }
		public static void BeginVertical (params GUILayoutOption[] options) { Begin(false); }
		public static void EndVertical () { End(); }
		/// <summary>
		/// In Unity this fills the space left over in the group; here it places nothing and so
		/// moves nothing along.
		/// </summary>
		public static void FlexibleSpace () { }
		public static void Space (float pixels) { Place(Top.horizontal ? pixels : 0, Top.horizontal ? 0 : pixels); }

		public static bool Button (Texture image, GUIStyle style, params GUILayoutOption[] options)
		{
			return GUI.Button(Size(image, style, options), image, style);
		}

		public static void Label (Texture image, params GUILayoutOption[] options) { GUI.Label(Size(image, null, options), image); }

		public static GUILayoutOption Width (float width) { return new GUILayoutOption { kind = "width", value = width }; }
		public static GUILayoutOption Height (float height) { return new GUILayoutOption { kind = "height", value = height }; }
		public static GUILayoutOption MaxWidth (float maxWidth) { return new GUILayoutOption { kind = "maxwidth", value = maxWidth }; }
		public static GUILayoutOption MaxHeight (float maxHeight) { return new GUILayoutOption { kind = "maxheight", value = maxHeight }; }
	}

	public static class GUILayoutUtility
	{
		public static Rect GetLastRect () { return GUILayout.last; }
	}
}
