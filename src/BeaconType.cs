/*
 * Serializable enum of three beacon kinds: Normal, Flux and Local.
 */
using UnityEngine;

[System.Serializable]
public enum BeaconType {
	Normal = 0,
	Flux = 1,
	Local = 2
}
