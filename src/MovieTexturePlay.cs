using System;
using UnityEngine;

[System.Serializable]
public class MovieTexturePlay : MonoBehaviour {
	public MovieTexture movTexture;
	private Vector2 mousePos;
	
	// Use this for initialization
	public void Start () {
		movTexture.Play();
		audio.Play();
		// Looping keeps the movie running until a key is pressed.
		movTexture.loop = true;
		mousePos = Input.mousePosition;
	}
	
	// Update is called once per frame
	public void Update () {
		// anyKey is true while any key is held, so loading may be started on several frames before
		// the scene changes.
		if(Input.anyKey) {
			movTexture.Stop();
			audio.Stop();

			Application.LoadLevelAsync("MMEP_MENU");
		}
	}
}
