/*
 * Start loads the saved sound and music settings, defaulting to 0, into the two inputs; LateUpdate
 * writes their outputs back every frame.
 */
using System;
using UnityEngine;

[System.Serializable]
public class SoundManager : MonoBehaviour {
	public InputMachine soundsOn;
	public InputMachine musicsOn;
	
	public void Start () {
		soundsOn.startValueX = PlayerPrefs.GetInt("sounds",0);
		musicsOn.startValueX = PlayerPrefs.GetInt("musics",0);
	}
	
	public void LateUpdate () {
		// The cast drops any fractional part of the output.
		PlayerPrefs.SetInt("sounds", (int) soundsOn.output);
		PlayerPrefs.SetInt("musics", (int) musicsOn.output);
		
	}
}
