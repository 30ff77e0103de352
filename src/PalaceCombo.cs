/*
 * Serializable enum of palace combinations, None plus single and combined kinds.
 */
using UnityEngine;

[System.Serializable]
public enum PalaceCombo {
	None = 0,
	Move = 1,
	Rotate = 2,
	Beacon = 3,
	Local = 4,
	MoveRotate = 5,
	MoveBeacon = 6,
	BeaconRotate = 7,
	LocalRotate = 8,
	MoveLocal = 9,
	MoveRotateBeacon = 10,
	MoveRotateLocal = 11,
	/// <summary>
	/// Count equals the number of values before it (0–11), so it can bound loops.
	/// </summary>
	Count = 12
}
