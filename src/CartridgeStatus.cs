/*
 * Five cartridge statuses, numbered 0 to 4, from stuck to readyToTravel.
 */
using UnityEngine;

[System.Serializable]
public enum CartridgeStatus {
	stuck = 0,
	readFromDisc = 1,
	landed = 2,
	loadPlanetData = 3,
	readyToTravel = 4
}
