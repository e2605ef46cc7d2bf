// A stand-in for Unity 4's engine (UnityEngine), not the engine itself: the frame loop, life
// cycle, messages, coroutines, invokes, destruction and cloning, as ENGINE.md describes them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class Coroutine
	{
		internal bool done;
	}

	public sealed class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	internal static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Object> destroyQueue = new List<Object>();
		internal static List<Routine> routines = new List<Routine>();
		internal static List<Invocation> invokes = new List<Invocation>();
		static readonly Dictionary<string, MethodInfo[]> methodCache = new Dictionary<string, MethodInfo[]>();
		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal sealed class Routine
		{
			internal MonoBehaviour owner;
			internal IEnumerator body;
			internal string name;
			internal Coroutine handle = new Coroutine();
			internal object wait;
			internal int waitFrame;
			internal float waitTime;
		}

		internal sealed class Invocation
		{
			internal MonoBehaviour owner;
			internal string method;
			internal float time, repeat;

			internal Invocation (MonoBehaviour owner, string method, float time, float repeat)
			{
				this.owner = owner; this.method = method; this.time = time; this.repeat = repeat;
			}
		}

		internal static List<GameObject> Live ()
		{
			List<GameObject> live = new List<GameObject>();
			foreach (GameObject go in objects) if (go.live) live.Add(go);
			return live;
		}

		internal static List<T> LiveComponents<T> () where T : Component
		{
			List<T> found = new List<T>();
			foreach (GameObject go in objects)
				if (go.live)
					foreach (Component c in go.components) if (c is T && !c.destroyed) found.Add((T)c);
			return found;
		}

		// ---- methods and messages ----

		static MethodInfo[] Methods (Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo[] found;
			if (methodCache.TryGetValue(key, out found)) return found;
			found = new MethodInfo[0];
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			{
				List<MethodInfo> here = new List<MethodInfo>();
				foreach (MethodInfo m in t.GetMethods(Declared))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethod) here.Add(m);
				if (here.Count > 0) { found = here.ToArray(); break; }
			}
			methodCache[key] = found;
			return found;
		}

		internal static MethodInfo FindMethod (Type type, string name, object arg)
		{
			MethodInfo none = null, one = null;
			foreach (MethodInfo m in Methods(type, name))
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0) none = m;
				else if (one == null || (arg != null && ps[0].ParameterType.IsInstanceOfType(arg))) one = m;
			}
			if (arg == null) return none ?? one;
			return one ?? none;
		}

		internal static object Invoke (Component target, MethodInfo m, object arg)
		{
			ParameterInfo[] ps = m.GetParameters();
			object[] args = new object[ps.Length];
			if (ps.Length == 1)
			{
				Type p = ps[0].ParameterType;
				if (arg != null && !p.IsInstanceOfType(arg) && arg is IConvertible && typeof(IConvertible).IsAssignableFrom(p))
					arg = Convert.ChangeType(arg, p);
				args[0] = arg ?? (p.IsValueType ? Activator.CreateInstance(p) : null);
			}
			try
			{
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
			catch (ArgumentException e)
			{
				Debug.LogError("Failed to call function " + m.Name + " of class " + target.GetType().Name + ": " + e.Message);
			}
			return null;
		}

		// Calls a message on one component; a method that returns IEnumerator runs as a coroutine.
		internal static bool Call (Component target, string name, object arg = null)
		{
			if (!(target is MonoBehaviour) || target.destroyed) return false;
			MethodInfo m = FindMethod(target.GetType(), name, arg);
			if (m == null) return false;
			if (arg == null && m.GetParameters().Length == 1)
			{
				Debug.LogError("Failed to call function " + name + " of class " + target.GetType().Name + ". Calling function " + name + " with no parameters but the function requires 1.");
				return true;
			}
			object r = Invoke(target, m, arg);
			if (r is IEnumerator) StartCoroutine((MonoBehaviour)target, (IEnumerator)r, null);
			return true;
		}

		internal static void Send (List<GameObject> targets, string name, object arg, SendMessageOptions options)
		{
			bool received = false;
			foreach (GameObject go in targets)
			{
				if (!go.live) continue;
				foreach (Component c in go.components.ToArray()) received |= Call(c, name, arg);
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		// ---- life cycle ----

		internal static Component AddComponent (GameObject go, Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			Serialize(c);
			c.go = go;
			go.components.Add(c);
			if (go.live) Wake(c);
			return c;
		}

		// A script's public fields that Unity serializes are never null: an empty string, array
		// or list, or a new instance of a serializable class.
		static void Serialize (Component c)
		{
			if (!(c is MonoBehaviour)) return;
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				Type t = f.FieldType;
				if (f.GetValue(c) != null || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Object).IsAssignableFrom(t)) continue;
				if (t == typeof(string)) f.SetValue(c, "");
				else if (t.IsArray && t.GetArrayRank() == 1) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(t));
				else if (t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null
					&& t.Assembly != typeof(object).Assembly) f.SetValue(c, Activator.CreateInstance(t));
			}
		}

		static void Wake (Component c)
		{
			if (!c.awoken)
			{
				c.awoken = true;
				Call(c, "Awake");
			}
			if (c is Behaviour && ((Behaviour)c).enabled && c.go.live && !c.destroyed) Call(c, "OnEnable");
		}

		static void Subtree (GameObject go, List<GameObject> into)
		{
			into.Add(go);
			foreach (Transform t in go.transform.children) Subtree(t.gameObject, into);
		}

		internal static void ChangeActive (GameObject go, Action change)
		{
			List<GameObject> tree = new List<GameObject>();
			Subtree(go, tree);
			bool[] was = tree.ConvertAll(g => g.live).ToArray();
			change();
			for (int i = 0; i < tree.Count; i++)
			{
				GameObject g = tree[i];
				if (was[i] == g.live) continue;
				foreach (Component c in g.components.ToArray())
				{
					if (g.live) Wake(c);
					else
					{
						if (c is Behaviour && ((Behaviour)c).enabled && c.awoken) Call(c, "OnDisable");
						if (c is MonoBehaviour) StopCoroutines((MonoBehaviour)c, null);
					}
				}
			}
		}

		internal static void MakeAsset (GameObject go)
		{
			List<GameObject> tree = new List<GameObject>();
			Subtree(go, tree);
			foreach (GameObject g in tree) { g.asset = true; objects.Remove(g); }
		}

		internal static void DestroyNow (Object obj)
		{
			if ((object)obj == null || obj.destroyed) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				bool live = go.live;
				foreach (Component c in go.components.ToArray())
				{
					if (live && c is Behaviour && ((Behaviour)c).enabled && c.awoken) Call(c, "OnDisable");
					if (c.awoken) Call(c, "OnDestroy");
					Forget(c);
				}
				Transform parent = go.transform.parent;
				if (parent != null) parent.children.Remove(go.transform);
				go.destroyed = true;
				objects.Remove(go);
				return;
			}
			Component comp = obj as Component;
			if (comp is Transform) { DestroyNow(comp.gameObject); return; }
			if (comp != null)
			{
				if (comp.go.live && comp is Behaviour && ((Behaviour)comp).enabled && comp.awoken) Call(comp, "OnDisable");
				if (comp.awoken) Call(comp, "OnDestroy");
				Forget(comp);
				comp.go.components.Remove(comp);
				return;
			}
			obj.destroyed = true;
		}

		static void Forget (Component c)
		{
			c.destroyed = true;
			if (c is MonoBehaviour)
			{
				StopCoroutines((MonoBehaviour)c, null);
				invokes.RemoveAll(i => i.owner == c);
			}
		}

		// ---- coroutines and invokes ----

		internal static Coroutine StartCoroutine (MonoBehaviour owner, IEnumerator body, string name)
		{
			Routine r = new Routine { owner = owner, body = body, name = name };
			// Unity logs an error when a coroutine is started on an inactive game object; this
			// stub gives no message and returns a handle that is already done.
			if (!owner.go.live) { r.handle.done = true; return r.handle; }
			routines.Add(r);
			Advance(r);
			return r.handle;
		}

		static void Advance (Routine r)
		{
			bool more;
			try { more = r.body.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); more = false; }
			if (!more || r.owner.destroyed) { Finish(r); return; }
			r.wait = r.body.Current;
			r.waitFrame = Time.frameCount;
			r.waitTime = Time.time;
		}

		static void Finish (Routine r)
		{
			r.handle.done = true;
			routines.Remove(r);
		}

		static bool Ready (Routine r)
		{
			if (r.wait is WaitForSeconds) return Time.time >= r.waitTime + ((WaitForSeconds)r.wait).seconds && Time.frameCount > r.waitFrame;
			if (r.wait is Coroutine) return ((Coroutine)r.wait).done;
			if (r.wait is WWW) return ((WWW)r.wait).isDone;
			return Time.frameCount > r.waitFrame;
		}

		internal static void StopCoroutines (MonoBehaviour owner, string name)
		{
			foreach (Routine r in routines.ToArray())
				if (r.owner == owner && (name == null || r.name == name)) Finish(r);
		}

		static void RunRoutines ()
		{
			foreach (Routine r in routines.ToArray())
			{
				if (r.handle.done) continue;
				if (r.owner.destroyed || !r.owner.go.live) { Finish(r); continue; }
				if (Ready(r)) Advance(r);
			}
		}

		static void RunInvokes ()
		{
			foreach (Invocation i in invokes.ToArray())
			{
				if (i.time > Time.time || !invokes.Contains(i) || !i.owner.go.live) continue;
				if (i.repeat < 0) invokes.Remove(i);
				else i.time += Math.Max(i.repeat, 0.0001f);
				if (!Call(i.owner, i.method))
					Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
			}
		}

		// ---- the frame ----

		static List<MonoBehaviour> Scripts (bool startedOnly)
		{
			List<MonoBehaviour> all = LiveComponents<MonoBehaviour>();
			all.RemoveAll(b => !b.enabled || (startedOnly && !b.started));
			return all;
		}

		static void Broadcast (string message, bool startedOnly = true)
		{
			foreach (MonoBehaviour b in Scripts(startedOnly))
				if (!b.destroyed && b.enabled && b.go.live) Call(b, message);
		}

		static void RunStarts ()
		{
			for (int pass = 0; pass < 8; pass++)
			{
				List<MonoBehaviour> fresh = Scripts(false);
				fresh.RemoveAll(b => b.started);
				if (fresh.Count == 0) return;
				foreach (MonoBehaviour b in fresh)
				{
					if (b.started || b.destroyed || !b.enabled || !b.go.live) continue;
					b.started = true;
					Call(b, "Start");
				}
			}
		}

		/// <summary>
		/// Unity runs FixedUpdate and the physics step at its fixed timestep, so zero, one or
		/// several times in a frame; this stub runs each exactly once per frame, using the frame's
		/// own deltaTime.
		/// </summary>
		internal static void Frame (float deltaTime)
		{
			Time.frameCount++;
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			RunStarts();
			Broadcast("FixedUpdate");
			Physics.Step(deltaTime);
			RunStarts();
			Broadcast("Update");
			RunRoutines();
			RunInvokes();
			Broadcast("LateUpdate");
			GUI.BeginFrame();
			foreach (MonoBehaviour b in Scripts(true))
			{
				if (b.destroyed || !b.enabled || !b.go.live || Methods(b.GetType(), "OnGUI").Length == 0) continue;
				GUI.BeginScript(b);
				Call(b, "OnGUI");
			}
			GUI.EndFrame();
			FlushDestroys();
			Application.FinishLoad();
			Input.EndFrame();
		}

		internal static void FlushDestroys ()
		{
			while (destroyQueue.Count > 0)
			{
				Object[] queue = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (Object o in queue) DestroyNow(o);
			}
		}

		// Unloads the level: every object that DontDestroyOnLoad did not keep.
		internal static void Unload ()
		{
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
			FlushDestroys();
		}

		internal static void Clear ()
		{
			foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null) DestroyNow(go);
			objects.Clear();
			destroyQueue.Clear();
			routines.Clear();
			invokes.Clear();
		}

		// ---- Instantiate ----

		internal static Object Clone (Object original, Action<GameObject> place)
		{
			GameObject source = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if (source == null) return original.Copy();
			Dictionary<object, object> map = new Dictionary<object, object>();
			GameObject copy = CopyTree(source, map);
			foreach (KeyValuePair<object, object> pair in map)
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields((Component)pair.Key, (Component)pair.Value, map);
			copy.name = source.name + "(Clone)";
			copy.keepOnLoad = false;
			if (place != null) place(copy);
			List<GameObject> tree = new List<GameObject>();
			Subtree(copy, tree);
			foreach (GameObject g in tree) { g.asset = false; objects.Add(g); }
			foreach (GameObject g in tree)
				if (g.live) foreach (Component c in g.components.ToArray()) Wake(c);
			return (Object)map[original];
		}

		static GameObject CopyTree (GameObject source, Dictionary<object, object> map)
		{
			GameObject g = new GameObject(source.name, true);
			map[source] = g;
			map[source.transform] = g.transform;
			g.tag = source.tag;
			g.layer = source.layer;
			g.selfActive = source.selfActive;
			g.transform.localPos = source.transform.localPos;
			g.transform.localRot = source.transform.localRot;
			g.transform.scale = source.transform.scale;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				Serialize(n);
				n.go = g;
				g.components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in source.transform.children)
			{
				GameObject gc = CopyTree(child.gameObject, map);
				gc.transform.m_parent = g.transform;
				g.transform.children.Add(gc.transform);
			}
			return g;
		}

		// Copies what Unity serializes: public fields, and every field of the engine's own components.
		static void CopyFields (Component from, Component to, Dictionary<object, object> map)
		{
			bool builtIn = from.GetType().Assembly == typeof(Engine).Assembly;
			for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Declared))
				{
					if (f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					// Unity also copies private script fields marked [SerializeField]; this stub
					// skips every non-public field of a script, so such fields keep the values
					// their new instance was constructed with.
					if (!f.IsPublic && !builtIn) continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
			if (from is Behaviour) ((Behaviour)to).enabled = ((Behaviour)from).enabled;
		}

		static object Remap (object value, Dictionary<object, object> map)
		{
			object mapped;
			if (value != null && map.TryGetValue(value, out mapped)) return mapped;
			Array array = value as Array;
			if (array != null)
			{
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			IList list = value as IList;
			if (list != null && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object o in list) copy.Add(Remap(o, map));
				return copy;
			}
			// Anything that is neither a cloned object, an array nor a generic list is returned as
			// is, so the clone shares the same instance. Unity instead gives each clone its own
			// copy of a serializable class, and it does not copy fields it cannot serialize, such
			// as dictionaries.
			return value;
		}
	}
}
