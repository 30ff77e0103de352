/*
 * Color slots: none (0), then Main, Spec, Emissive and Reflection colors.
 */
using UnityEngine;

[System.Serializable]
public enum colorType {
	none = 0,
	MainColor = 1,
	SpecColor = 2,
	EmissiveColor = 3,
	ReflectionColor = 4
}
