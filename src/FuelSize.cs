/*
 * Fuel sizes in rising order: sphere, small, medium, then large.
 */
using UnityEngine;

[System.Serializable]
public enum FuelSize {
	sphere = 0,
	small = 1,
	medium = 2,
	large = 3
}
