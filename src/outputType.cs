/*
 * Output modes: infinite (0), clamp, pingPong or loop (3).
 */
using UnityEngine;

[System.Serializable]
public enum outputType {
	infinite = 0,
	clamp = 1,
	pingPong = 2,
	loop = 3
}
