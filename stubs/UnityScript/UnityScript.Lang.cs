// Small working replacement of the UnityScript runtime: UnityScript.Lang, the dynamic Array and the builtin functions the scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace UnityScript.Lang
{
	/// <summary>UnityScript's growable untyped array.</summary>
	public class Array : IEnumerable
	{
		private readonly List<object> items = new List<object>();

		public Array ()
		{
		}

		public Array (IEnumerable values)
		{
			foreach (object value in values)
				items.Add(value);
		}

		public int length
		{
			get { return items.Count; }
		}

		public object this[int index]
		{
			get { return items[index]; }
		}

		public void Add (object value)
		{
			items.Add(value);
		}

		public void Push (object value)
		{
			items.Add(value);
		}

		/// <summary>Removes and returns the first element; null when the array is empty, as in JavaScript.</summary>
		public object Shift ()
		{
			if (items.Count == 0)
				return null;
			object first = items[0];
			items.RemoveAt(0);
			return first;
		}

		public void RemoveAt (int index)
		{
			items.RemoveAt(index);
		}

		public void Clear ()
		{
			items.Clear();
		}

		/// <summary>A typed System.Array of the elements, e.g. (Renderer[])a.ToBuiltin(typeof(Renderer)).</summary>
		public System.Array ToBuiltin (Type type)
		{
			System.Array result = System.Array.CreateInstance(type, items.Count);
			for (int i = 0; i < items.Count; i++)
				result.SetValue(items[i], i);
			return result;
		}

		public IEnumerator GetEnumerator ()
		{
			return items.GetEnumerator();
		}
	}

	public static class UnityBuiltins
	{
		/// <summary>The integer the text holds; throws FormatException as int.Parse does when it holds none.</summary>
		public static int parseInt (string value)
		{
			return int.Parse(value, CultureInfo.InvariantCulture);
		}
	}
}
