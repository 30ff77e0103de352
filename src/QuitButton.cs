/*
 * A left click while the pointer is over this object quits the application.
 */
using System;
using UnityEngine;

[System.Serializable]
public class QuitButton : MonoBehaviour {
	
	
	public void OnMouseOver () {
		if(Input.GetMouseButtonDown( 0 )) {
			Application.Quit();
		}
	}

}
