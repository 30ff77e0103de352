/*
 * Serializable enum of detector modes, from Auto (0) to Trail (5).
 */
using UnityEngine;

[System.Serializable]
public enum Detector {
	Auto = 0,
	Mirror = 1,
	Local = 2,
	Effects = 3,
	Ripples = 4,
	Trail = 5
}
