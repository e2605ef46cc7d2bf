// A stand-in for Unity 4's engine (UnityEngine), not the engine itself: the maths types
// the scripts call, behaving as Unity documents them.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2 (float x, float y) { this.x = x; this.y = y; }

		public static Vector2 zero { get { return new Vector2(0, 0); } }
		public float sqrMagnitude { get { return x * x + y * y; } }

		public static float Distance (Vector2 a, Vector2 b) { return (float)Math.Sqrt((a - b).sqrMagnitude); }

		public static Vector2 operator + (Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator - (Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static Vector2 operator * (Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		public static Vector2 operator / (Vector2 a, float d) { return new Vector2(a.x / d, a.y / d); }
		public static implicit operator Vector3 (Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public static implicit operator Vector2 (Vector3 v) { return new Vector2(v.x, v.y); }

		public override string ToString () { return string.Format("({0:F1}, {1:F1})", x, y); }
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 down { get { return new Vector3(0, -1, 0); } }
		public static Vector3 left { get { return new Vector3(-1, 0, 0); } }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }

		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public float magnitude { get { return (float)Math.Sqrt(sqrMagnitude); } }
		public Vector3 normalized { get { return Normalize(this); } }

		public void Normalize () { this = Normalize(this); }

		public static Vector3 Normalize (Vector3 v)
		{
			float m = v.magnitude;
			return m > 1e-5f ? v / m : zero;
		}

		public static float Magnitude (Vector3 v) { return v.magnitude; }
		public static float Distance (Vector3 a, Vector3 b) { return (a - b).magnitude; }
		/// <summary>
		/// Dot, Cross and Scale are internal in this stub, while Unity's Vector3 exposes them as
		/// public static methods.
		/// </summary>
		internal static float Dot (Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		internal static Vector3 Cross (Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
		internal static Vector3 Scale (Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }

		public static Vector3 Lerp (Vector3 a, Vector3 b, float t)
		{
			t = Mathf.Clamp01(t);
			return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}

		public static float Angle (Vector3 from, Vector3 to)
		{
			float d = from.magnitude * to.magnitude;
			if (d < 1e-15f) return 0;
			return (float)(Math.Acos(Math.Clamp(Dot(from, to) / d, -1, 1)) * Mathf.Rad2Deg);
		}

		public static Vector3 MoveTowards (Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			Vector3 d = target - current;
			float m = d.magnitude;
			if (m <= maxDistanceDelta || m == 0) return target;
			return current + d / m * maxDistanceDelta;
		}

		public static Vector3 Slerp (Vector3 a, Vector3 b, float t)
		{
			t = Mathf.Clamp01(t);
			float ma = a.magnitude, mb = b.magnitude;
			if (ma < 1e-6f || mb < 1e-6f) return Lerp(a, b, t);
			Vector3 na = a / ma, nb = b / mb;
			float omega = (float)Math.Acos(Math.Clamp(Dot(na, nb), -1, 1));
			float m = ma + (mb - ma) * t;
			if (omega < 1e-5f) return Lerp(na, nb, t).normalized * m;
			float s = (float)Math.Sin(omega);
			Vector3 dir = na * ((float)Math.Sin((1 - t) * omega) / s) + nb * ((float)Math.Sin(t * omega) / s);
			return dir * m;
		}

		public static Vector3 SmoothDamp (Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime)
		{
			// Unity's critically damped spring, stepped by Time.deltaTime.
			float dt = Time.deltaTime;
			smoothTime = Math.Max(0.0001f, smoothTime);
			float omega = 2f / smoothTime;
			float x = omega * dt;
			float exp = 1f / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
			Vector3 change = current - target;
			Vector3 temp = (currentVelocity + change * omega) * dt;
			currentVelocity = (currentVelocity - temp * omega) * exp;
			Vector3 output = target + (change + temp) * exp;
			if (Dot(target - current, output - target) > 0)
			{
				output = target;
				currentVelocity = (output - target) / dt;
			}
			return output;
		}

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator - (Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator / (Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
		public static bool operator == (Vector3 a, Vector3 b) { return (a - b).sqrMagnitude < 1e-10f; }
		public static bool operator != (Vector3 a, Vector3 b) { return !(a == b); }
		public override bool Equals (object o) { return o is Vector3 && this == (Vector3)o; }
		public override int GetHashCode () { return x.GetHashCode() ^ y.GetHashCode() << 2 ^ z.GetHashCode() >> 2; }

		public override string ToString () { return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z); }
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		public static Quaternion AngleAxis (float angle, Vector3 axis)
		{
			Vector3 n = axis.normalized;
			double h = angle * Mathf.Deg2Rad * 0.5;
			float s = (float)Math.Sin(h);
			return new Quaternion(n.x * s, n.y * s, n.z * s, (float)Math.Cos(h));
		}

		// Unity applies z, then x, then y.
		public static Quaternion Euler (float x, float y, float z)
		{
			return AngleAxis(y, Vector3.up) * AngleAxis(x, new Vector3(1, 0, 0)) * AngleAxis(z, Vector3.forward);
		}

		public static Quaternion Euler (Vector3 euler) { return Euler(euler.x, euler.y, euler.z); }

		/// <summary>
		/// Unity's eulerAngles is public and settable; this stub only reads it, and only from
		/// inside the assembly.
		/// </summary>
		internal Vector3 eulerAngles
		{
			get
			{
				Quaternion q = Normalized(this);
				double sx = 2 * (q.w * q.x - q.y * q.z);
				sx = Math.Clamp(sx, -1, 1);
				double ex = Math.Asin(sx), ey, ez;
				if (Math.Abs(sx) < 0.99999)
				{
					ey = Math.Atan2(2 * (q.w * q.y + q.x * q.z), 1 - 2 * (q.x * q.x + q.y * q.y));
					ez = Math.Atan2(2 * (q.w * q.z + q.x * q.y), 1 - 2 * (q.x * q.x + q.z * q.z));
				}
				else
				{
					ey = Math.Atan2(-2 * (q.x * q.z - q.w * q.y), 1 - 2 * (q.y * q.y + q.z * q.z));
					ez = 0;
				}
				return new Vector3(Wrap(ex), Wrap(ey), Wrap(ez));
			}
		}

		static float Wrap (double radians)
		{
			float d = (float)(radians * Mathf.Rad2Deg) % 360f;
			if (d < 0) d += 360f;
			if (d > 359.9999f) d = 0;
			return d;
		}

		/// <summary>
		/// FromToRotation and Inverse are public in Unity but internal in this stub, so scripts
		/// outside it cannot call them.
		/// </summary>
		internal static Quaternion FromToRotation (Vector3 from, Vector3 to)
		{
			Vector3 a = from.normalized, b = to.normalized;
			float d = Vector3.Dot(a, b);
			if (d < -0.999999f)
			{
				Vector3 axis = Vector3.Cross(new Vector3(1, 0, 0), a);
				if (axis.sqrMagnitude < 1e-6f) axis = Vector3.Cross(Vector3.up, a);
				return AngleAxis(180, axis);
			}
			Vector3 c = Vector3.Cross(a, b);
			return Normalized(new Quaternion(c.x, c.y, c.z, 1 + d));
		}

		internal static Quaternion Normalized (Quaternion q)
		{
			float m = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			if (m < 1e-6f) return identity;
			return new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
		}

		internal static Quaternion Inverse (Quaternion q) { q = Normalized(q); return new Quaternion(-q.x, -q.y, -q.z, q.w); }

		public static Quaternion Slerp (Quaternion a, Quaternion b, float t)
		{
			t = Mathf.Clamp01(t);
			a = Normalized(a); b = Normalized(b);
			float dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
			if (dot < 0) { b = new Quaternion(-b.x, -b.y, -b.z, -b.w); dot = -dot; }
			float ka, kb;
			if (dot > 0.9995f) { ka = 1 - t; kb = t; }
			else
			{
				double th = Math.Acos(dot), s = Math.Sin(th);
				ka = (float)(Math.Sin((1 - t) * th) / s); kb = (float)(Math.Sin(t * th) / s);
			}
			return Normalized(new Quaternion(a.x * ka + b.x * kb, a.y * ka + b.y * kb, a.z * ka + b.z * kb, a.w * ka + b.w * kb));
		}

		public static Quaternion operator * (Quaternion a, Quaternion b)
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator * (Quaternion q, Vector3 v)
		{
			Vector3 u = new Vector3(q.x, q.y, q.z);
			Vector3 t = Vector3.Cross(u, v) * 2;
			return v + t * q.w + Vector3.Cross(u, t);
		}

		public override string ToString () { return string.Format("({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w); }
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color (float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color white { get { return new Color(1, 1, 1, 1); } }
		public static Color black { get { return new Color(0, 0, 0, 1); } }
		public static Color clear { get { return new Color(0, 0, 0, 0); } }
		public static Color red { get { return new Color(1, 0, 0, 1); } }
		public static Color green { get { return new Color(0, 1, 0, 1); } }
		public static Color yellow { get { return new Color(1, 0.92156863f, 0.015686275f, 1); } }
		public static Color grey { get { return new Color(0.5f, 0.5f, 0.5f, 1); } }
		public static Color gray { get { return grey; } }

		public static Color Lerp (Color a, Color b, float t)
		{
			t = Mathf.Clamp01(t);
			return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
		}

		public override string ToString () { return string.Format("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
	}

	public struct Rect
	{
		float m_x, m_y, m_w, m_h;

		public Rect (float x, float y, float width, float height) { m_x = x; m_y = y; m_w = width; m_h = height; }

		public float x { get { return m_x; } set { m_x = value; } }
		public float y { get { return m_y; } set { m_y = value; } }
		public float width { get { return m_w; } set { m_w = value; } }
		public float height { get { return m_h; } set { m_h = value; } }
		public Vector2 center
		{
			get { return new Vector2(m_x + m_w / 2, m_y + m_h / 2); }
			set { m_x = value.x - m_w / 2; m_y = value.y - m_h / 2; }
		}

		public void Set (float x, float y, float width, float height) { m_x = x; m_y = y; m_w = width; m_h = height; }

		/// <summary>
		/// A negative width or height still contains points here, because the bounds are ordered
		/// with Min and Max; Unity's one-argument Contains returns false for such a rect unless its
		/// allowInverse overload is used.
		/// </summary>
		public bool Contains (Vector3 p)
		{
			return p.x >= Math.Min(m_x, m_x + m_w) && p.x < Math.Max(m_x, m_x + m_w)
				&& p.y >= Math.Min(m_y, m_y + m_h) && p.y < Math.Max(m_y, m_y + m_h);
		}

		public override string ToString () { return string.Format("(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", m_x, m_y, m_w, m_h); }
	}

	public struct Bounds
	{
		/// <summary>
		/// Unity's Bounds has public center, extents and size properties and a public constructor;
		/// this stub keeps plain internal fields and an internal constructor.
		/// </summary>
		internal Vector3 center, extents;

		internal Bounds (Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }

		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }

		internal bool Intersects (Bounds o)
		{
			Vector3 a = min, b = max, c = o.min, d = o.max;
			return a.x <= d.x && b.x >= c.x && a.y <= d.y && b.y >= c.y && a.z <= d.z && b.z >= c.z;
		}
	}

	// GUI.matrix: a 2D affine transform of the GUI (only RotateAroundPivot changes it).
	public struct Matrix4x4
	{
		/// <summary>
		/// Unity's Matrix4x4 has sixteen public entries; this stub holds six internal ones, the 2D
		/// linear part and translation, so Multiply composes only affine 2D transforms.
		/// </summary>
		internal float m00, m01, m03, m10, m11, m13;

		public static Matrix4x4 identity { get { Matrix4x4 m = new Matrix4x4(); m.m00 = 1; m.m11 = 1; return m; } }

		internal static Matrix4x4 Multiply (Matrix4x4 a, Matrix4x4 b)
		{
			Matrix4x4 r = new Matrix4x4();
			r.m00 = a.m00 * b.m00 + a.m01 * b.m10; r.m01 = a.m00 * b.m01 + a.m01 * b.m11; r.m03 = a.m00 * b.m03 + a.m01 * b.m13 + a.m03;
			r.m10 = a.m10 * b.m00 + a.m11 * b.m10; r.m11 = a.m10 * b.m01 + a.m11 * b.m11; r.m13 = a.m10 * b.m03 + a.m11 * b.m13 + a.m13;
			return r;
		}
	}

	public struct Ray
	{
		Vector3 m_origin, m_direction;

		/// <summary>
		/// Unity's Ray constructor is public; here only code inside the assembly can build a ray,
		/// though it normalises the direction as Unity does.
		/// </summary>
		internal Ray (Vector3 origin, Vector3 direction) { m_origin = origin; m_direction = direction.normalized; }

		public Vector3 origin { get { return m_origin; } }
		public Vector3 direction { get { return m_direction; } }
	}

	public struct RaycastHit
	{
		internal Collider m_collider;
		internal Vector3 m_point;
		/// <summary>
		/// Unity exposes distance as a public property, along with normal, which this stub does not
		/// have.
		/// </summary>
		internal float distance;

		public Collider collider { get { return m_collider; } }
		public Vector3 point { get { return m_point; } }
		public Transform transform { get { return m_collider != null ? m_collider.transform : null; } }
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Rad2Deg = 360f / (PI * 2);
		/// <summary>
		/// Deg2Rad is public in Unity but internal here.
		/// </summary>
		internal const float Deg2Rad = PI * 2 / 360f;

		public static int Abs (int v) { return Math.Abs(v); }
		public static float Sin (float f) { return (float)Math.Sin(f); }
		public static float Atan2 (float y, float x) { return (float)Math.Atan2(y, x); }
		public static float Clamp (float v, float min, float max) { return v < min ? min : v > max ? max : v; }
		public static float Clamp01 (float v) { return Clamp(v, 0, 1); }
		public static float Repeat (float t, float length) { return Clamp(t - (float)Math.Floor(t / length) * length, 0, length); }

		public static float PingPong (float t, float length)
		{
			t = Repeat(t, length * 2);
			return length - Math.Abs(t - length);
		}
	}

	public static class Random
	{
		internal static System.Random rng = new System.Random();

		// Inclusive of both ends.
		public static float Range (float min, float max) { return min + (float)rng.NextDouble() * (max - min); }

		// The maximum is exclusive; an empty range gives min.
		public static int Range (int min, int max) { return max <= min ? min : rng.Next(min, max); }
	}
}
