/*
 * Turns the pointer about its own up axis and swings it around MOON about its right axis, from the
 * same movement input, after Update has run.
 */
using System;
using UnityEngine;

[Serializable]
public class PointerRotation : MonoBehaviour
{
	public Transform MOON;
	
	public float xSpeed = 250f;
	
	public float zSpeed = 120f;
	
	
	public virtual void  LateUpdate ()
	{
		transform.RotateAround (transform.position , transform.up, InputManager.GetMovementX() * xSpeed * Time.deltaTime);
		transform.RotateAround (MOON.position , transform.right , InputManager.GetMovementY() * zSpeed * Time.deltaTime);
		
	}
}
