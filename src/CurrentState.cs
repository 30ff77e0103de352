/*
 * Eleven states: text load, edit and push steps, then three error states.
 */
using UnityEngine;

[System.Serializable]
public enum CurrentState {
	textOff = 0,
	textLoad = 1,
	textLoading = 2,
	textEditCheck = 3,
	textEditable = 4,
	textEditing = 5,
	textPush = 6,
	textPushing = 7,
	errorFatal = 8,
	errorRetry = 9,
	errorLoad = 10
}
