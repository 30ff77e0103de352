/*
 * Visibility conditions: Always, Underground, Day or Night, numbered 0 to 3.
 */
using UnityEngine;

[System.Serializable]
public enum Visibility {
	Always = 0,
	Underground = 1,
	Day = 2,
	Night = 3
}
