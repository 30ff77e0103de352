/*
 * Selector kinds: click, hold, three slider variants, and type (5).
 */
using UnityEngine;

[System.Serializable]
public enum selectorTypes {
	click = 0,
	hold = 1,
	sliderX = 2,
	slider3D = 3,
	sliderXY = 4,
	type = 5
}
