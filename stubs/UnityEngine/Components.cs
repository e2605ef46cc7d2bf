// A stand-in for Unity 4's engine (UnityEngine), not the engine itself: the built-in
// components as plain state (sound, renderers, particles, camera), and plain physics: collider
// bounds, trigger and collision messages, raycasts and rigidbodies.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		internal float m_length;

		// For the host: a silent clip of the given length in seconds.
		public AudioClip (string name, float length) { this.name = name; m_length = length; }

		public float length { get { return m_length; } }
	}

	public class AudioSource : Behaviour
	{
		float playingUntil = -1;

		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		float m_volume = 1;

		// Clamped to 0..1, as in Unity.
		public float volume { get { return m_volume; } set { m_volume = Mathf.Clamp01(value); } }

		public bool isPlaying { get { return playingUntil >= 0 && (loop || Time.time < playingUntil); } }

		public void Play ()
		{
			if (clip == null) return;
			playingUntil = Time.time + clip.length;
			Host.sounds.Add(clip);
		}

		public void PlayOneShot (AudioClip clip)
		{
			if (clip == null) return;
			playingUntil = Math.Max(playingUntil, Time.time + clip.length);
			Host.sounds.Add(clip);
		}

		public void Stop () { playingUntil = -1; }
	}

	public class Material : Object
	{
		internal readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		internal readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

		public Color color { get { Color c; return colors.TryGetValue("_Color", out c) ? c : Color.white; } set { colors["_Color"] = value; } }

		public void SetColor (string propertyName, Color color) { colors[propertyName] = color; }
		public void SetTextureOffset (string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
	}

	public class Renderer : Component
	{
		Material[] m_materials;

		public bool enabled { get; set; }

		public Renderer () { enabled = true; }

		public Material material { get { return materials[0]; } set { materials[0] = value; } }

		public Material[] materials
		{
			get { if (m_materials == null) m_materials = new Material[] { new Material() }; return m_materials; }
			set { m_materials = value; }
		}

		/// <summary>
		/// Unity gives the world box that encloses the mesh; this stub has no mesh, so the box is
		/// centred on the transform position and its size is simply lossyScale.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}

	public class MeshRenderer : Renderer { }

	public class TrailRenderer : Renderer { }

	public class LineRenderer : Renderer
	{
		internal Vector3[] positions = new Vector3[0];

		public void SetVertexCount (int count) { Array.Resize(ref positions, count); }
		public void SetPosition (int index, Vector3 position) { positions[index] = position; }
	}

	public class ParticleSystem : Component
	{
		internal bool playing, paused;
		internal int emitted;

		public float emissionRate { get; set; }
		public bool enableEmission { get; set; }

		public ParticleSystem () { enableEmission = true; emissionRate = 10; }

		public void Play () { playing = true; paused = false; }
		public void Pause () { paused = true; }
		public void Emit (int count) { emitted += count; }
	}

	// A plain orthographic camera looking down +z: size world units from its centre to the top
	// of the screen.
	public class Camera : Behaviour
	{
		internal float size = 5;

		public float nearClipPlane { get; set; }

		public Camera () { nearClipPlane = 0.3f; }

		public static Camera main
		{
			get
			{
				foreach (Camera c in allCameras) if (c.tag == "MainCamera") return c;
				return null;
			}
		}

		public static Camera mainCamera { get { return main; } }

		public static Camera[] allCameras
		{
			get { return Engine.LiveComponents<Camera>().FindAll(c => c.enabled).ToArray(); }
		}

		float PixelsPerUnit { get { return Screen.height / (2 * size); } }

		public Vector3 ScreenToWorldPoint (Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) / PixelsPerUnit, c.y + (p.y - Screen.height / 2f) / PixelsPerUnit, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint (Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) * PixelsPerUnit + Screen.width / 2f, (p.y - c.y) * PixelsPerUnit + Screen.height / 2f, p.z - c.z);
		}

		public Vector3 ViewportToWorldPoint (Vector3 p) { return ScreenToWorldPoint(new Vector3(p.x * Screen.width, p.y * Screen.height, p.z)); }

		public Vector3 WorldToViewportPoint (Vector3 p)
		{
			Vector3 s = WorldToScreenPoint(p);
			return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
		}

		public Ray ScreenPointToRay (Vector3 p) { return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane)), Vector3.forward); }
	}

	public class Rigidbody : Component
	{
		internal Vector3 velocity;
		internal bool sleeping;

		public bool isKinematic { get; set; }
		public bool useGravity { get; set; }
		public float mass { get; set; }

		public Rigidbody () { useGravity = true; mass = 1; }

		// ForceMode.Force, Unity's default: a force over the step, so velocity changes by force * dt / mass.
		public void AddForce (Vector3 force) { velocity += force * Time.deltaTime / mass; sleeping = false; }
		public void Sleep () { sleeping = true; velocity = Vector3.zero; }
		public void WakeUp () { sleeping = false; }
	}

	public class Collider : Component
	{
		public bool enabled { get; set; }
		public bool isTrigger { get; set; }

		public Collider () { enabled = true; }

		internal virtual Bounds WorldBounds { get { return new Bounds(transform.position, Vector3.zero); } }

		// The distance along the ray where it enters these bounds, or -1; a ray that starts
		// inside does not hit them.
		internal float Enter (Vector3 origin, Vector3 dir, float inflate)
		{
			Bounds b = WorldBounds;
			Vector3 min = b.min - Vector3.one * inflate, max = b.max + Vector3.one * inflate;
			float tmin = 0, tmax = float.MaxValue;
			float[] o = { origin.x, origin.y, origin.z }, d = { dir.x, dir.y, dir.z }, lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
			bool inside = true;
			for (int i = 0; i < 3; i++)
			{
				if (o[i] < lo[i] || o[i] > hi[i]) inside = false;
				if (Math.Abs(d[i]) < 1e-8f) { if (o[i] < lo[i] || o[i] > hi[i]) return -1; continue; }
				float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
				tmin = Math.Max(tmin, Math.Min(t1, t2));
				tmax = Math.Min(tmax, Math.Max(t1, t2));
			}
			return inside || tmin > tmax ? -1 : tmin;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; }

		public BoxCollider () { size = Vector3.one; }

		internal override Bounds WorldBounds
		{
			get { Vector3 s = transform.lossyScale; return new Bounds(transform.TransformPoint(center), Abs(Vector3.Scale(s, size))); }
		}

		internal static Vector3 Abs (Vector3 v) { return new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z)); }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; }

		public SphereCollider () { radius = 0.5f; }

		internal float WorldRadius { get { Vector3 s = BoxCollider.Abs(transform.lossyScale); return radius * Math.Max(s.x, Math.Max(s.y, s.z)); } }

		internal override Bounds WorldBounds { get { return new Bounds(transform.TransformPoint(center), Vector3.one * WorldRadius * 2); } }
	}

	public class CharacterController : Collider
	{
		public Vector3 center { get; set; }
		public float height { get; set; }
		internal float radius = 0.5f;

		public CharacterController () { height = 2; }

		internal override Bounds WorldBounds
		{
			get
			{
				Vector3 s = BoxCollider.Abs(transform.lossyScale);
				float r = radius * Math.Max(s.x, s.z);
				return new Bounds(transform.TransformPoint(center), new Vector3(r * 2, Math.Max(height * s.y, r * 2), r * 2));
			}
		}

		// Moves the transform; a solid collider it then overlaps is reported to it.
		public void Move (Vector3 motion)
		{
			// Unity's Move is stopped and slid by colliders in the way and returns CollisionFlags;
			// this stub moves the full motion through anything and returns nothing, then only
			// reports the solid colliders it ends up overlapping.
			transform.position += motion;
			foreach (Collider other in Physics.Colliders())
				if (other != this && !other.isTrigger && other.gameObject != gameObject && Physics.Overlap(this, other))
					gameObject.SendMessage("OnControllerColliderHit", new ControllerColliderHit(other, motion.magnitude), SendMessageOptions.DontRequireReceiver);
		}
	}

	public class ControllerColliderHit
	{
		readonly Collider m_collider;
		readonly float m_moveLength;

		internal ControllerColliderHit (Collider collider, float moveLength) { m_collider = collider; m_moveLength = moveLength; }

		public GameObject gameObject { get { return m_collider.gameObject; } }
		public float moveLength { get { return m_moveLength; } }
	}

	public class Collision
	{
		readonly Collider m_collider;

		internal Collision (Collider collider) { m_collider = collider; }

		public Collider collider { get { return m_collider; } }
		public GameObject gameObject { get { return m_collider.gameObject; } }
		public Transform transform { get { return m_collider.transform; } }
	}

	public static class Physics
	{
		static HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();

		public static Vector3 gravity { get; set; }

		static Physics () { gravity = new Vector3(0, -9.81f, 0); }

		internal static List<Collider> Colliders () { return Engine.LiveComponents<Collider>().FindAll(c => c.enabled); }

		internal static bool Overlap (Collider a, Collider b)
		{
			SphereCollider sa = a as SphereCollider, sb = b as SphereCollider;
			if (sa != null && sb != null)
				return Vector3.Distance(sa.WorldBounds.center, sb.WorldBounds.center) <= sa.WorldRadius + sb.WorldRadius;
			if (sa != null || sb != null)
			{
				SphereCollider s = sa ?? sb;
				Bounds box = (sa != null ? b : a).WorldBounds;
				Vector3 c = s.WorldBounds.center, min = box.min, max = box.max;
				Vector3 closest = new Vector3(Mathf.Clamp(c.x, min.x, max.x), Mathf.Clamp(c.y, min.y, max.y), Mathf.Clamp(c.z, min.z, max.z));
				return Vector3.Distance(c, closest) <= s.WorldRadius;
			}
			return a.WorldBounds.Intersects(b.WorldBounds);
		}

		// One fixed step: rigidbodies move, then triggers and collisions are reported.
		internal static void Step (float dt)
		{
			foreach (Rigidbody body in Engine.LiveComponents<Rigidbody>())
			{
				if (body.isKinematic || body.sleeping) continue;
				if (body.useGravity) body.velocity += gravity * dt;
				body.transform.position += body.velocity * dt;
			}
			List<Collider> all = Colliders();
			HashSet<Tuple<Collider, Collider>> now = new HashSet<Tuple<Collider, Collider>>();
			// Unity sends trigger and collision messages only when at least one collider of the
			// pair has a rigidbody, and it pushes solid bodies apart; this stub pairs any two
			// enabled colliders on different objects, resolves no contact, and never sends
			// OnCollisionStay or OnCollisionExit.
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					if (a.gameObject == b.gameObject || !Overlap(a, b)) continue;
					Tuple<Collider, Collider> pair = Tuple.Create(a, b);
					now.Add(pair);
					bool trigger = a.isTrigger || b.isTrigger, was = touching.Contains(pair);
					if (trigger) Report(pair, was ? "OnTriggerStay" : "OnTriggerEnter");
					else if (!was) Report(pair, "OnCollisionEnter");
				}
			foreach (Tuple<Collider, Collider> pair in touching)
				if (!now.Contains(pair) && (pair.Item1.isTrigger || pair.Item2.isTrigger) && all.Contains(pair.Item1) && all.Contains(pair.Item2))
					Report(pair, "OnTriggerExit");
			touching = now;
		}

		static void Report (Tuple<Collider, Collider> pair, string message)
		{
			bool collision = message == "OnCollisionEnter";
			if (pair.Item1 != null && pair.Item1.gameObject.live)
				pair.Item1.gameObject.SendMessage(message, collision ? (object)new Collision(pair.Item2) : pair.Item2, SendMessageOptions.DontRequireReceiver);
			if (pair.Item2 != null && pair.Item2.gameObject.live)
				pair.Item2.gameObject.SendMessage(message, collision ? (object)new Collision(pair.Item1) : pair.Item1, SendMessageOptions.DontRequireReceiver);
		}

		internal static void Reset () { touching.Clear(); gravity = new Vector3(0, -9.81f, 0); }

		static List<RaycastHit> Cast (Vector3 origin, Vector3 direction, float radius, float maxDistance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			Vector3 dir = direction.normalized;
			if (dir == Vector3.zero) return hits;
			foreach (Collider c in Colliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				// Every collider is tested as its axis-aligned world box, so rays and sphere casts
				// can hit the corners of a sphere's or controller's box where Unity, which tests
				// the true shape, would miss.
				float t = c.Enter(origin, dir, radius);
				if (t >= 0 && t <= maxDistance) hits.Add(new RaycastHit { m_collider = c, m_point = origin + dir * t, distance = t });
			}
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits;
		}

		static bool First (List<RaycastHit> hits, out RaycastHit hit)
		{
			hit = hits.Count > 0 ? hits[0] : new RaycastHit();
			return hits.Count > 0;
		}

		public static bool Raycast (Ray ray, out RaycastHit hitInfo, float distance) { return Raycast(ray.origin, ray.direction, out hitInfo, distance); }
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { return Raycast(origin, direction, out hitInfo, float.MaxValue); }
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance) { return Raycast(origin, direction, out hitInfo, distance, -5); }

		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			return First(Cast(origin, direction, 0, distance, layerMask), out hitInfo);
		}

		public static bool SphereCast (Ray ray, float radius, out RaycastHit hitInfo, float distance) { return SphereCast(ray.origin, radius, ray.direction, out hitInfo, distance); }

		public static bool SphereCast (Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float distance)
		{
			return First(Cast(origin, direction, radius, distance, -5), out hitInfo);
		}

		public static RaycastHit[] SphereCastAll (Ray ray, float radius, float distance) { return Cast(ray.origin, ray.direction, radius, distance, -5).ToArray(); }
	}
}
