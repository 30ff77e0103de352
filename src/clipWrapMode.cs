/*
 * Clip wrap modes: clamp (0), pingPong (1) or loop (2).
 */
using UnityEngine;

[System.Serializable]
public enum clipWrapMode {
	clamp = 0,
	pingPong = 1,
	loop = 2
}
