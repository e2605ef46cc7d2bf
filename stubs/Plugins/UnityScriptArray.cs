// A small working replacement of UnityScript's Array (UnityScript.Lang.Array, an outside library),
// written from the scripts' calls: a growable list of objects with Add, Clear, length and an indexer.
using System.Collections.Generic;

namespace UnityScript.Lang
{
	public class Array
	{
		readonly List<object> items = new List<object>();

		public Array ()
		{
		}

		public Array (params object[] values)
		{
			if (values != null) items.AddRange(values);
		}

		public int length { get { return items.Count; } }

		public object this[int index]
		{
			get { return items[index]; }
			set { items[index] = value; }
		}

		public void Add (object value) { items.Add(value); }

		public void Clear () { items.Clear(); }

		// What print shows: the items, separated by commas.
		public override string ToString () { return string.Join(",", items); }
	}
}
