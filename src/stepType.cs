/*
 * Step kinds: valueType (0) or curveType (1).
 */
using UnityEngine;

[System.Serializable]
public enum stepType {
	valueType = 0,
	curveType = 1
}
