/*
 * Player preference value kinds: Integer (0) or TextString (1).
 */
using UnityEngine;

[System.Serializable]
public enum playerPrefType {
	Integer = 0,
	TextString = 1
}
