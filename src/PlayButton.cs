/*
 * Hovering shows a random one of the first three textures and plays a sound at a slightly varied
 * pitch; a left click while hovering loads EP1, and leaving shows the fourth texture again.
 */
using System;
using UnityEngine;

[System.Serializable]
public class PlayButton : MonoBehaviour {
	public Texture2D[] colorText;
	public AudioSource audio1;
	
	public void OnMouseEnter () {
		GetComponent<GUITexture>().texture = colorText[UnityEngine.Random.Range(0,3)];
		// Two random values in 0 to 1, each divided by 5, keep the pitch between 0.8 and 1.2.
		audio1.pitch = 1 + UnityEngine.Random.value/5-UnityEngine.Random.value/5;
		audio1.Play ();
	}
	
	public void OnMouseOver () {
		if(Input.GetMouseButtonDown( 0 ) ) {
			Application.LoadLevel("EP1");
		}
	}
	
	public void OnMouseExit()
	{
		GetComponent<GUITexture>().texture = colorText[3];
	}
	
}
