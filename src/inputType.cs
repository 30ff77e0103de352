/*
 * Input kinds: click, hold, two slide directions, and auto (4).
 */
using UnityEngine;

[System.Serializable]
public enum inputType {
	click = 0,
	hold = 1,
	verticalSlide = 2,
	horizontalSlide = 3,
	auto = 4
}
