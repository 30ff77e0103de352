/*
 * Audio playback wrap modes: once (0) or loop (1).
 */
using UnityEngine;

[System.Serializable]
public enum audioWrapMode {
	once = 0,
	loop = 1
}
