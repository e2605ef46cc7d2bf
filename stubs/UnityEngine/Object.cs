// A stand-in for Unity 4's engine (UnityEngine), not the engine itself: objects, components,
// the transform hierarchy and messages, run by the frame loop in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string m_name = "";

		public virtual string name { get { return m_name; } set { m_name = value; } }

		static bool IsNull (Object o) { return (object)o == null || o.destroyed; }

		public static bool operator == (Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator != (Object a, Object b) { return !(a == b); }
		public override bool Equals (object o) { return ReferenceEquals(this, o) || (o == null && destroyed); }
		public override int GetHashCode () { return base.GetHashCode(); }
		public override string ToString () { return name + " (" + GetType().Name + ")"; }

		internal Object Copy () { return (Object)MemberwiseClone(); }

		// Destroyed at the end of the frame, as in Unity.
		public static void Destroy (Object obj) { if (!IsNull(obj)) Engine.destroyQueue.Add(obj); }
		public static void DestroyObject (Object obj) { Destroy(obj); }
		public static void DestroyImmediate (Object obj) { Engine.DestroyNow(obj); }

		public static void DontDestroyOnLoad (Object obj)
		{
			GameObject go = obj as GameObject ?? (obj is Component ? ((Component)obj).gameObject : null);
			if (go != null) go.transform.root.gameObject.keepOnLoad = true;
		}

		public static Object Instantiate (Object original) { return Engine.Clone(original, null); }

		public static T Instantiate<T> (T original) where T : Object { return (T)Engine.Clone(original, null); }

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			Object copy = Engine.Clone(original, go => { go.transform.position = position; go.transform.rotation = rotation; });
			return copy;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool asset, keepOnLoad, selfActive = true;
		string m_tag = "Untagged";
		Transform m_transform;

		public GameObject () : this("New Game Object") { }

		public GameObject (string name) : this(name, false) { }

		internal GameObject (string name, bool asset)
		{
			this.name = name;
			this.asset = asset;
			m_transform = new Transform();
			m_transform.go = this;
			components.Add(m_transform);
			if (!asset) Engine.objects.Add(this);
		}

		public Transform transform { get { return m_transform; } }
		public GameObject gameObject { get { return this; } }
		public string tag { get { return m_tag; } set { m_tag = value; } }
		// The layer (0 to 31) the scene puts the object on; raycasts with a layer mask hit only the layers it holds.
		public int layer { get; set; }
		public bool activeSelf { get { return selfActive; } }
		public bool activeInHierarchy { get { return selfActive && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		internal bool live { get { return !asset && activeInHierarchy; } }

		public void SetActive (bool value)
		{
			if (value == selfActive) return;
			Engine.ChangeActive(this, () => selfActive = value);
		}

		public void SetActiveRecursively (bool state)
		{
			Engine.ChangeActive(this, () => SetSubtree(this, state));
		}

		static void SetSubtree (GameObject go, bool state)
		{
			go.selfActive = state;
			foreach (Transform t in go.transform.children) SetSubtree(t.gameObject, state);
		}

		public T AddComponent<T> () where T : Component { return (T)Engine.AddComponent(this, typeof(T)); }

		public T GetComponent<T> () where T : Component { return (T)GetComponent(typeof(T)); }

		public Component GetComponent (Type type)
		{
			foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		public Component GetComponent (string type)
		{
			foreach (Component c in components)
				for (Type t = c.GetType(); t != null && !c.destroyed; t = t.BaseType)
					if (t.Name == type) return c;
			return null;
		}

		public T GetComponentInChildren<T> () where T : Component
		{
			if (!activeInHierarchy) return null;
			T c = GetComponent<T>();
			if (c != null) return c;
			foreach (Transform child in transform.children)
			{
				c = child.gameObject.GetComponentInChildren<T>();
				if (c != null) return c;
			}
			return null;
		}

		internal void CollectInChildren<T> (List<T> found) where T : Component
		{
			if (!activeInHierarchy) return;
			foreach (Component c in components) if (!c.destroyed && c is T) found.Add((T)c);
			foreach (Transform child in transform.children) child.gameObject.CollectInChildren(found);
		}

		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		public void BroadcastMessage (string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			List<GameObject> targets = new List<GameObject>();
			Collect(this, targets);
			Engine.Send(targets, methodName, value, options);
		}

		static void Collect (GameObject go, List<GameObject> into)
		{
			into.Add(go);
			foreach (Transform t in go.transform.children) Collect(t.gameObject, into);
		}

		public void SendMessageUpwards (string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			List<GameObject> targets = new List<GameObject>();
			for (Transform t = transform; t != null; t = t.parent) targets.Add(t.gameObject);
			Engine.Send(targets, methodName, value, options);
		}

		/// <summary>
		/// Unity's GameObject.SendMessage can also be called with just a method name, the value
		/// defaulting to null and the options to RequireReceiver; this stub requires all three
		/// arguments.
		/// </summary>
		public void SendMessage (string methodName, object value, SendMessageOptions options)
		{
			Engine.Send(new List<GameObject> { this }, methodName, value, options);
		}

		public static GameObject Find (string name)
		{
			string[] path = name.Trim('/').Split('/');
			foreach (GameObject go in Engine.Live())
			{
				if (go.name != path[path.Length - 1]) continue;
				Transform t = go.transform;
				bool ok = true;
				for (int i = path.Length - 2; i >= 0 && ok; i--)
				{
					t = t.parent;
					ok = t != null && t.name == path[i];
				}
				if (ok && (!name.StartsWith("/") || t.parent == null)) return go;
			}
			return null;
		}

		public static GameObject FindWithTag (string tag) { return FindGameObjectWithTag(tag); }

		public static GameObject FindGameObjectWithTag (string tag)
		{
			foreach (GameObject go in Engine.Live()) if (go.tag == tag) return go;
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag (string tag)
		{
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject go in Engine.Live()) if (go.tag == tag) found.Add(go);
			return found.ToArray();
		}
	}

	/// <summary>
	/// Unlike Unity's Component, this stub has no SendMessage and no CompareTag, so scripts must go
	/// through gameObject or compare tag themselves.
	/// </summary>
	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken, started;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }

		public AudioSource audio { get { return go.audio; } }
		public Collider collider { get { return go.collider; } }
		public Renderer renderer { get { return go.renderer; } }
		public Rigidbody rigidbody { get { return go.rigidbody; } }
		public Camera camera { get { return go.GetComponent<Camera>(); } }
		public ParticleSystem particleSystem { get { return go.GetComponent<ParticleSystem>(); } }

		public T GetComponent<T> () where T : Component { return go.GetComponent<T>(); }
		public Component GetComponent (Type type) { return go.GetComponent(type); }
		public Component GetComponent (string type) { return go.GetComponent(type); }
		public T GetComponentInChildren<T> () where T : Component { return go.GetComponentInChildren<T>(); }

		public T[] GetComponentsInChildren<T> () where T : Component
		{
			List<T> found = new List<T>();
			go.CollectInChildren(found);
			return found.ToArray();
		}

		public void BroadcastMessage (string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { go.BroadcastMessage(methodName, value, options); }
		public void BroadcastMessage (string methodName, SendMessageOptions options) { go.BroadcastMessage(methodName, null, options); }
		public void SendMessageUpwards (string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { go.SendMessageUpwards(methodName, value, options); }
	}

	public class Behaviour : Component
	{
		bool m_enabled = true;

		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (value == m_enabled) return;
				m_enabled = value;
				if (go != null && go.live && awoken) Engine.Call(this, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	/// <summary>
	/// Unlike Unity's MonoBehaviour, this stub has no parameterless CancelInvoke and no IsInvoking.
	/// </summary>
	public class MonoBehaviour : Behaviour
	{
		public static void print (object message) { Debug.Log(message); }

		public Coroutine StartCoroutine (IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }

		public Coroutine StartCoroutine (string methodName) { return StartCoroutine(methodName, null); }

		public Coroutine StartCoroutine (string methodName, object value)
		{
			MethodInfo m = Engine.FindMethod(GetType(), methodName, value);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			object r = Engine.Invoke(this, m, value);
			return r is IEnumerator ? Engine.StartCoroutine(this, (IEnumerator)r, methodName) : null;
		}

		public void StopCoroutine (string methodName) { Engine.StopCoroutines(this, methodName); }
		public void StopAllCoroutines () { Engine.StopCoroutines(this, null); }

		public void Invoke (string methodName, float time) { Engine.invokes.Add(new Engine.Invocation(this, methodName, Time.time + time, -1)); }

		public void InvokeRepeating (string methodName, float time, float repeatRate)
		{
			Engine.invokes.Add(new Engine.Invocation(this, methodName, Time.time + time, repeatRate));
		}

		public void CancelInvoke (string methodName) { Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName); }
	}

	public enum Space { World, Self }

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Transform : Component, IEnumerable
	{
		internal Vector3 localPos, scale = Vector3.one;
		internal Quaternion localRot = Quaternion.identity;
		internal Transform m_parent;
		internal readonly List<Transform> children = new List<Transform>();

		public Transform parent
		{
			get { return m_parent; }
			set
			{
				if (value == m_parent) return;
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				Engine.ChangeActive(go, () => {
					if (m_parent != null) m_parent.children.Remove(this);
					m_parent = value;
					if (value != null)
					{
						value.children.Add(this);
						if (value.go.asset) Engine.MakeAsset(go);
					}
				});
				position = p;
				rotation = r;
				Vector3 ps = value != null ? value.lossyScale : Vector3.one;
				scale = new Vector3(Div(s.x, ps.x), Div(s.y, ps.y), Div(s.z, ps.z));
			}
		}

		static float Div (float a, float b) { return b == 0 ? a : a / b; }

		public Transform root { get { Transform t = this; while (t.m_parent != null) t = t.m_parent; return t; } }

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Vector3 localScale { get { return scale; } set { scale = value; } }
		/// <summary>
		/// Internal in this stub, while Unity's Transform.lossyScale is public (read-only).
		/// </summary>
		internal Vector3 lossyScale { get { return m_parent == null ? scale : Vector3.Scale(m_parent.lossyScale, scale); } }

		public Vector3 position
		{
			get { return m_parent == null ? localPos : m_parent.TransformPoint(localPos); }
			set { localPos = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return m_parent == null ? localRot : m_parent.rotation * localRot; }
			set { localRot = Quaternion.Normalized(m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value); }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRot.eulerAngles; } set { localRot = Quaternion.Euler(value); } }

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } set { rotation = Quaternion.FromToRotation(Vector3.right, value); } }
		public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.FromToRotation(Vector3.up, value); } }

		/// <summary>
		/// Internal in this stub, while Unity's Transform.TransformPoint is public.
		/// </summary>
		internal Vector3 TransformPoint (Vector3 p)
		{
			Vector3 local = localPos + localRot * Vector3.Scale(scale, p);
			return m_parent == null ? local : m_parent.TransformPoint(local);
		}

		public Vector3 InverseTransformPoint (Vector3 p)
		{
			if (m_parent != null) p = m_parent.InverseTransformPoint(p);
			Vector3 v = Quaternion.Inverse(localRot) * (p - localPos);
			return new Vector3(Div(v.x, scale.x), Div(v.y, scale.y), Div(v.z, scale.z));
		}

		public void Translate (Vector3 translation) { Translate(translation, Space.Self); }
		public void Translate (float x, float y, float z) { Translate(new Vector3(x, y, z), Space.Self); }

		public void Translate (Vector3 translation, Space relativeTo)
		{
			position += relativeTo == Space.World ? translation : rotation * translation;
		}

		public void Rotate (Vector3 eulerAngles) { localRot = Quaternion.Normalized(localRot * Quaternion.Euler(eulerAngles)); }

		public int childCount { get { return children.Count; } }
		public int GetChildCount () { return children.Count; }
		public Transform GetChild (int index) { return children[index]; }

		public Transform Find (string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.children) if (c.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}

		public IEnumerator GetEnumerator () { return new List<Transform>(children).GetEnumerator(); }
	}
}
