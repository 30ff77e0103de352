/*
 * Indicator choices: No (0), Constellations, Palette or Distance (3).
 */
using UnityEngine;

[System.Serializable]
public enum MirrorMoonIndicator {
	No = 0,
	Constellations = 1,
	Palette = 2,
	Distance = 3
}
