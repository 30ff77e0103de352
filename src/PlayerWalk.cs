/*
 * Orbits the player around the world origin from movement input. Footsteps and the walk animation
 * play only while there is vertical movement, and the animation resumes from where it last
 * stopped.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerWalk : MonoBehaviour
{
	public float xSpeed = 250f;
	
	public float zSpeed = 120f;

	public AudioSource audio1;
	
	public Animation anim1;
	
	public bool animate = true;
	
	public float pauseTime = 0;
	
	bool firstFrame = true;
	
	public virtual void  Update ()
	{
		transform.RotateAround (Vector3.zero, Vector3.up, InputManager.GetMovementX() * xSpeed * Time.deltaTime);
		transform.RotateAround (Vector3.zero, Vector3.right , InputManager.GetMovementY() * zSpeed * Time.deltaTime);

		if(audio1)
		if (InputManager.GetMovementY() != 0 ) {
			if (audio1.isPlaying == false) {
				audio1.Play ();
			}
		} else {
			// This else belongs to the inner if, so Stop runs only when audio1 is set and there is
			// no vertical movement.
			audio1.Stop ();
		}
		
		if(animate)
		{
		if(anim1)
			{
		if (InputManager.GetMovementY() != 0 ) {
			if (anim1.isPlaying == false) {
				anim1[anim1.clip.name].time = pauseTime;
				anim1.Play (anim1.clip.name);
				
			}
		} else {
			if(anim1.isPlaying==true)
			pauseTime = anim1[anim1.clip.name].time;
			anim1.Stop ();
		}
		
		
		if(firstFrame)
		{
		firstFrame = false;
		anim1.Play (anim1.clip.name);
		}
		
		}
		}
		else
		pauseTime = 0;
	}
}
