/*
 * Four behavior types: two increase modes, setValue and setBoolean.
 */
using UnityEngine;

[System.Serializable]
public enum behaviorType {
	increaseByValue = 0,
	increaseOverTime = 1,
	setValue = 2,
	setBoolean = 3
}
