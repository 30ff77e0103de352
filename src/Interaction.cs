/*
 * Interaction kinds: none (0), Contact (1) or Beacon (2).
 */
using UnityEngine;

[System.Serializable]
public enum Interaction {
	NoInteraction = 0,
	Contact = 1,
	Beacon = 2
}
