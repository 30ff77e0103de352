/*
 * Hides the mouse cursor at start, then relocks it each frame whenever something unlocks it.
 */
using UnityEngine;
using System;

[Serializable]
public class HideCursor : MonoBehaviour {
    public void Start() {
        Screen.showCursor = false;
        Screen.lockCursor = true;
    }
    public void Update() {
        if(!Screen.lockCursor)
            Screen.lockCursor = true;
    }
}
