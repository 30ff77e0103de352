/*
 * Turns the camera while the rotate button is held, using mouse motion when the mouse moved and
 * the movement axes otherwise, and stops the animation meanwhile. RotateBack eases the camera back
 * to identity and restarts the animation when the button is released with the animation idle, or
 * while the ship travels with missionManager.publicTimeNeeded below this threshold. The
 * rotatingBack flag blocks input and a second RotateBack.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class RotateCamera : MonoBehaviour
{
	public float rotateSpeed = 1.0f;
	public float rotateBackTime = 1.0f;
	public float publicTimeNeeded = 1.5f;
	
	public MissionManager missionManager;
	
	private float maxRotateBackTime;
	private bool rotatingBack;
	private float mouseSensitivity;
	public virtual void Start()
	{
		maxRotateBackTime = rotateBackTime;
		mouseSensitivity = PlayerPrefs.GetFloat("MouseSensitivity", 0.015f);
	}
	public virtual void Update()
	{
		if(InputManager.GetRotateCameraButton() && !rotatingBack)
		{
			animation.Stop();
			float localX = 0;
			float localY = 0;
			if(InputManager.IsMouseMoved())
			{
				// Mouse sensitivity for rotating camera.
				localX = InputManager.GetMouseY() * mouseSensitivity * rotateSpeed;
				localY = InputManager.GetMouseX() * mouseSensitivity * rotateSpeed * -1;
			}
			else
			{
				localX = InputManager.GetMovementY() * mouseSensitivity * rotateSpeed * -1;
				localY = InputManager.GetMovementX() * mouseSensitivity * rotateSpeed;
			}
			
			
			transform.Rotate(Vector3.right, localX);
			transform.Rotate(Vector3.up, localY);
			
			if(missionManager.spaceship.travelling && missionManager.publicTimeNeeded < publicTimeNeeded)
				StartCoroutine(RotateBack());
		}
		else if(!animation.isPlaying && !rotatingBack)
		    StartCoroutine(RotateBack());
	}
	public virtual IEnumerator RotateBack()
	{
		rotatingBack = true;
		
		Quaternion modifiedRotation = transform.rotation;
		
		while(rotateBackTime > 0)
		{
			// The weight falls with the cube of the remaining time. At the halfway point of a 1
			// second return it is 0.125, so most of the turn happens early.
			transform.rotation = Quaternion.Slerp(Quaternion.identity, modifiedRotation, Mathf.Pow(rotateBackTime, 3)/Mathf.Pow(maxRotateBackTime, 3));
			rotateBackTime -= Time.deltaTime;
			yield return null;
		}
		transform.rotation = Quaternion.identity;
		animation.Play();
		rotateBackTime = maxRotateBackTime;
		rotatingBack = false;
	}
}
