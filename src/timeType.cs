/*
 * Time kinds: none (0), valueType (1) or curveType (2).
 */
using UnityEngine;

[System.Serializable]
public enum timeType {
	none = 0,
	valueType = 1,
	curveType = 2
}
