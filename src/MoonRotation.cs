/*
 * Spins the object about its own centre, either from mouse and interaction input or from fixed
 * automatic rates. While a target set by SetTargetRotation is active, Update instead eases
 * localRotation toward it and then holds it. DisableTarget hands control back to input.
 */
using System;
using UnityEngine;


[Serializable]
public class MoonRotation : MonoBehaviour
{
	private float xSpeed = -50f;
	
	private float zSpeed = 50f;

	public bool automatic;
	
	public float autoXAxis;
	
	public float autoZAxis;
	
	/// <summary>
	/// An identity target means "no target", so SetTargetRotation(Vector3.zero) leaves input
	/// control on.
	/// </summary>
	Quaternion target = Quaternion.identity;
	
	public bool reachedTarget;

	public float rotationSpeed = 10f;
	
	float animTime = 10;
	
	float startTime;
	
	float mouseSensitivity;
	
	public virtual void  Start ()
	{
		mouseSensitivity = PlayerPrefs.GetFloat("MouseSensitivity" , 0.015f);
	}
	
	public virtual void  Update ()
	{	
		if(target != Quaternion.identity )
		{
			if(!reachedTarget)
			{
				if( Quaternion.Angle(transform.localRotation, target ) > 0.01f )
				{
                    float perc = (Time.time - startTime) / animTime;

					// Slerp runs from the current rotation each frame, so the motion converges
					// quickly; it snaps and stops once within 0.01 degrees.
					transform.localRotation = Quaternion.Slerp(transform.localRotation , target , perc    );
				}
				else
				{
                    transform.localRotation = target;
					reachedTarget = true;
				}
			}
		}
		else
		{
			// With the default sensitivity of 0.015, one unit of mouse movement gives 0.75 units
			// of input.
			float mX = InputManager.GetMouseX() * mouseSensitivity * 50 + InputManager.GetInteractionX() * 2;
			float mY = InputManager.GetMouseY() * mouseSensitivity * 50 + InputManager.GetInteractionY() * 2;
			
			if(automatic == true)
			{	
				mX = autoXAxis;
				mY = autoZAxis;
					
			}

			transform.RotateAround (transform.position , Vector3.up , mX * xSpeed * Time.deltaTime);
		
			transform.RotateAround (transform.position , Vector3.right , mY * zSpeed * Time.deltaTime);
			
		}
	}


	
	public virtual void  SetInitialRotation ( float xAxis , float zAxis  )
	{
		transform.RotateAround  (transform.position , Vector3.up  ,xAxis );
		transform.RotateAround  (transform.position , Vector3.right , zAxis );
	}  
	
	public virtual void  SetTargetRotation ( Vector3 targetRotation  )
	{
		
		target = Quaternion.Euler(targetRotation);
		
		
		reachedTarget = false;
		startTime = Time.time;
	}
	
	public virtual void  SetTargetRotation ( Quaternion targetRotation  )
	{
		target = targetRotation;
		
		reachedTarget = false;
		startTime = Time.time;
	}
	
	public virtual void  DisableTarget ()
	{
		target = Quaternion.identity ;

	}
}
