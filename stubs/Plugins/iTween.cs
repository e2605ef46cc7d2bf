// A small working replacement of iTween (an outside library), written from the scripts' calls:
// MoveTo, MoveBy, ShakePosition and ShakeRotation add an iTween component to the object that moves
// or shakes it over the given time, eased, in its Update on Time.deltaTime, then removes itself.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, spring, easeOutSine, easeInOutExpo }

	public enum LoopType { none, loop, pingPong }

	enum Kind { MoveTo, MoveBy, ShakePosition, ShakeRotation }

	Kind kind;
	Hashtable args;
	bool configured, begun, finished;
	float duration = 1, elapsed;
	EaseType ease = EaseType.linear;
	LoopType loop = LoopType.none;
	// MoveTo: the target (only the axes named are set); MoveBy: the distance; shakes: the largest offset.
	Vector3 amount;
	bool hasX, hasY, hasZ;
	string onUpdate;
	Vector3 start, lastShake;
	float lastEased;
	// Time sums in float fall a hair short (fifty steps of 0.02 make less than 1): this much is let pass.
	const float Slack = 1e-4f;

	// Keys and values in turn: Hash("x", 2, "time", 1) holds x = 2 and time = 1.
	public static Hashtable Hash (params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		if (args.Length % 2 != 0) Debug.Log("iTween.Hash: odd number of arguments, the last is left out");
		return table;
	}

	public static void MoveTo (GameObject target, Vector3 position, float time)
	{
		MoveTo(target, Hash("x", position.x, "y", position.y, "z", position.z, "time", time));
	}

	public static void MoveTo (GameObject target, Hashtable args) { Launch(target, Kind.MoveTo, args); }

	public static void MoveBy (GameObject target, Vector3 amount, float time) { MoveBy(target, Hash("amount", amount, "time", time)); }

	public static void MoveBy (GameObject target, Hashtable args) { Launch(target, Kind.MoveBy, args); }

	public static void ShakePosition (GameObject target, Vector3 amount, float time) { Launch(target, Kind.ShakePosition, Hash("amount", amount, "time", time)); }

	public static void ShakeRotation (GameObject target, Vector3 amount, float time) { ShakeRotation(target, Hash("amount", amount, "time", time)); }

	public static void ShakeRotation (GameObject target, Hashtable args) { Launch(target, Kind.ShakeRotation, args); }

	static void Launch (GameObject target, Kind kind, Hashtable args)
	{
		if (target == null) { Debug.Log("iTween." + kind + ": the target is null"); return; }
		Hashtable a = new Hashtable();
		foreach (DictionaryEntry e in args) a[e.Key.ToString().ToLowerInvariant()] = e.Value;

		// As iTween's conflict check: a new tween takes over from one of the same kind still running
		// on the object, but one with the very same arguments is dropped (so a tween started on
		// every frame runs once), looping or not.
		foreach (iTween other in target.transform.GetComponentsInChildren<iTween>())
		{
			if (other.gameObject != target || other.kind != kind || other.finished) continue;
			if (Same(other.args, a)) return;
			other.finished = true;
			Destroy(other);
		}

		iTween t = target.AddComponent<iTween>();
		t.kind = kind;
		t.args = a;
		if (a["amount"] is Vector3) t.amount = (Vector3)a["amount"];
		t.hasX = a.ContainsKey("x"); t.hasY = a.ContainsKey("y"); t.hasZ = a.ContainsKey("z");
		if (t.hasX) t.amount.x = Number(a["x"]);
		if (t.hasY) t.amount.y = Number(a["y"]);
		if (t.hasZ) t.amount.z = Number(a["z"]);
		if (a.ContainsKey("time")) t.duration = Number(a["time"]);
		if (a.ContainsKey("easetype")) t.ease = Parse(a["easetype"], EaseType.linear);
		if (a.ContainsKey("looptype")) t.loop = Parse(a["looptype"], LoopType.none);
		t.onUpdate = a["onupdate"] as string;
		t.configured = true;
	}

	static bool Same (Hashtable a, Hashtable b)
	{
		if (a == null || a.Count != b.Count) return false;
		foreach (DictionaryEntry e in b)
			if (!a.ContainsKey(e.Key) || !Equals(a[e.Key], e.Value)) return false;
		return true;
	}

	static float Number (object value) { return System.Convert.ToSingle(value); }

	// An enum value, or its name as a string.
	static T Parse<T> (object value, T fallback) where T : struct
	{
		if (value is T) return (T)value;
		T parsed;
		if (value is string && System.Enum.TryParse((string)value, true, out parsed)) return parsed;
		Debug.Log("iTween: unknown " + typeof(T).Name + " " + value);
		return fallback;
	}

	void Update ()
	{
		if (!configured || finished) { Destroy(this); return; }
		if (kind == Kind.ShakePosition || kind == Kind.ShakeRotation) Shake();
		else Move();
		if (onUpdate != null) gameObject.SendMessage(onUpdate, null, SendMessageOptions.DontRequireReceiver);
		if (finished) Destroy(this);
	}

	void Move ()
	{
		if (!begun) { begun = true; start = transform.position; }
		elapsed += Time.deltaTime;
		float p = Progress();
		float e = Ease(ease, p);
		if (kind == Kind.MoveBy)
		{
			transform.position += amount * (e - lastEased);
			lastEased = e;
			return;
		}
		Vector3 pos = transform.position;
		if (hasX) pos.x = start.x + (amount.x - start.x) * e;
		if (hasY) pos.y = start.y + (amount.y - start.y) * e;
		if (hasZ) pos.z = start.z + (amount.z - start.z) * e;
		transform.position = pos;
	}

	// How far through the tween: 0 to 1, back to 0 for a loop, back and forth for pingPong.
	float Progress ()
	{
		if (duration <= 0 || (loop == LoopType.none && elapsed >= duration - Slack)) { finished = true; return 1; }
		float cycles = elapsed / duration;
		int whole = (int)System.Math.Floor(cycles);
		float part = cycles - whole;
		if (loop == LoopType.pingPong && whole % 2 == 1) return 1 - part;
		return part;
	}

	// A random offset each update, shrinking to nothing over the time; the last update takes the
	// offset away, so the object ends where it would be without the shake.
	void Shake ()
	{
		Vector3 offset = Vector3.zero;
		if (duration <= 0 || elapsed >= duration - Slack) finished = true;
		else
		{
			float left = 1 - elapsed / duration;
			offset = new Vector3(Random.Range(-1f, 1f) * amount.x, Random.Range(-1f, 1f) * amount.y, Random.Range(-1f, 1f) * amount.z) * left;
		}
		elapsed += Time.deltaTime;
		if (kind == Kind.ShakePosition) transform.position += offset - lastShake;
		else
		{
			Quaternion undo = Quaternion.Euler(lastShake);
			undo = new Quaternion(-undo.x, -undo.y, -undo.z, undo.w);
			transform.rotation = transform.rotation * undo * Quaternion.Euler(offset);
		}
		lastShake = offset;
	}

	static float Ease (EaseType type, float p)
	{
		switch (type)
		{
			case EaseType.spring:
				return 1 - (float)(System.Math.Pow(1 - p, 3) * System.Math.Cos(2.5 * System.Math.PI * p));
			case EaseType.easeOutSine:
				return (float)System.Math.Sin(p * System.Math.PI / 2);
			case EaseType.easeInOutExpo:
				if (p <= 0 || p >= 1) return p <= 0 ? 0 : 1;
				return p < 0.5f ? (float)System.Math.Pow(2, 20 * p - 10) / 2 : 1 - (float)System.Math.Pow(2, 10 - 20 * p) / 2;
			default:
				return p;
		}
	}
}
