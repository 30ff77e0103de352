/*
 * Serializable enum with two audio kinds, sound (0) and music (1).
 */
using UnityEngine;

[System.Serializable]
public enum AudioTypeEnum {
	sound = 0,
	music = 1
}
