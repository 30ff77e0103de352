/*
 * Seven palace kinds, with Empty (0) through Fuel (6).
 */
using UnityEngine;

[System.Serializable]
public enum Palace {
	Empty = 0,
	Rotate = 1,
	Move = 2,
	Beacon = 3,
	Local = 4,
	Artefact = 5,
	Fuel = 6
}
