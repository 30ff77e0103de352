using System;
using UnityEngine;

[System.Serializable]
public class ShowCursor : MonoBehaviour {
	
	// Use this for initialization
	public void Start () {
		// Scenes before this may have hidden or locked the cursor, which the menu buttons need.
		Screen.showCursor = true;
		Screen.lockCursor = false;
	}
}
