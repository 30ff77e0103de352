/*
 * Four message identifiers, numbered 0 to 3, from firstMessage to endSideB.
 */
using UnityEngine;

[System.Serializable]
public enum MessageEnum {
	firstMessage = 0,
	endSideA = 1,
	foundMM = 2,
	endSideB = 3
}
