/*
 * Loops anim1 while there is vertical movement input and stops it otherwise, but also plays it on
 * the first frame.
 */
using UnityEngine;

[System.Serializable]
public class MirrorGunAnimation : MonoBehaviour {

	private bool firstFrame= true;
	
	public Animation anim1;
	
	public void Update() {
		if (anim1) {
			if (InputManager.GetMovementY()!=0) {
				if(!anim1.isPlaying)
					anim1.Play();
			}
			else
				anim1.Stop();
			
			if(firstFrame) {
				firstFrame=false;
				anim1.Play();
			}
			
			
		}
	}
}
