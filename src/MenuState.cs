/*
 * Menu screens: credits, start, mainmenu and options, numbered 0 to 3.
 */
using UnityEngine;

[System.Serializable]
public enum MenuState {
	credits = 0,
	start = 1,
	mainmenu = 2,
	options = 3
}
