// Small working replacement of the community script PlayerPrefsX: int arrays kept in PlayerPrefs.
using System;
using System.Globalization;
using UnityEngine;

public static class PlayerPrefsX
{
	/// <summary>Stores the array under the key as its numbers joined by commas, e.g. {-1, 4} as "-1,4".</summary>
	public static void SetIntArray (string key, int[] values)
	{
		PlayerPrefs.SetString(key, string.Join(",", Array.ConvertAll(values, v => v.ToString(CultureInfo.InvariantCulture))));
	}

	/// <summary>The array stored under the key; an empty array when the key is missing or holds an empty array.</summary>
	public static int[] GetIntArray (string key)
	{
		string text = PlayerPrefs.GetString(key, string.Empty);
		if (text == string.Empty)
			return new int[0];
		return Array.ConvertAll(text.Split(','), s => int.Parse(s, CultureInfo.InvariantCulture));
	}
}
