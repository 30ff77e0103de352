/*
 * Six visibility combination codes, None (0) through AGDN (5).
 */
using UnityEngine;

[System.Serializable]
public enum VisCombo {
	None = 0,
	A = 1,
	AN = 2,
	ADN = 3,
	AGN = 4,
	AGDN = 5
}
