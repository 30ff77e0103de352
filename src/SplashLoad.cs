/*
 * After four seconds it starts the fade-out and pauses audio, then waits one more second for the
 * fade before loading the menu.
 */
using System;
using UnityEngine;

[System.Serializable]
public class SplashLoad : MonoBehaviour {
	public FadeIn fade;
	
	public void Start () {
		StartCoroutine(LoadLevel());
	}
	
	public System.Collections.IEnumerator LoadLevel () {
		yield return new WaitForSeconds(4.0f);
		fade.fadeOut();
		AudioListener.pause = true;
		
		yield return new WaitForSeconds(1.0f);
		Application.LoadLevelAsync ("MMEP_MENU");
	}

}
