/*
 * Keeps an input watcher alive across levels. F11 jumps to ATTRACTMODE, and Q quits only while
 * space and escape are held. After 120 seconds without input, the game returns to ATTRACTMODE
 * unless level 0 is loaded.
 */
using UnityEngine;

[System.Serializable]
public class InputExpo : MonoBehaviour
{
	private bool allowQuitting;
	
	private float resetTimer= 0;
	
	public virtual void  Start (){
		DontDestroyOnLoad(this);
	}
	
	public virtual void  Update (){
		
		if (Input.GetKeyUp("f11")){
			Application.LoadLevel("ATTRACTMODE");
		}
		
		// Recomputed every frame before the Q check, so both keys must be held on the frame Q is
		// released.
		if (Input.GetKey("space") && Input.GetKey ("escape")){
			allowQuitting = true;
			Debug.Log ("quitting allowed");
		}
		else allowQuitting = false;
		
		if (Input.GetKeyUp("q")) Application.Quit();

		
		if (Input.anyKey){
			resetTimer = 0;
			Debug.Log ("anykey");
		}
		
		resetTimer += Time.deltaTime;

		if (resetTimer > 120){
			if (Application.loadedLevel != 0){
				Application.LoadLevel("ATTRACTMODE");
			}
		}
		
	}
	
	public virtual void  OnApplicationQuit (){
		// Any other quit request is cancelled.
		if (!allowQuitting) Application.CancelQuit();
	}
	
	public virtual void  Main (){
	}
}
