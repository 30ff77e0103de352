/*
 * Moves the moon around planetMain in three ways: automatic orbiting about a stored axis,
 * player-toggled detaching, and coroutine swings of moonCarrier toward a target. A non-identity
 * target acts as the mode switch. SetTargetPosition sets it and reparents the moon under
 * moonCarrier, and Update then does nothing until DisableTarget resets it and returns the moon to
 * planetMain. The orbit axis is stored as the world position of a helper object, so createAxis
 * must run before automatic mode reads it.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class MoonDetachMove : MonoBehaviour
{
	public Transform planetMain;
	
	public Transform sun;
	
	public EclipseManager eclipseManager;
	
	public Camera cam;
	
	public AudioSource audio1;
	
	public bool automatic;
	
	public float autoSpeed;

    GameObject axis;

    [HideInInspector] public bool detatchActive;

    public float currSpeed;
    
    /// <summary>
    /// Identity means "no target", so a requested target equal to identity is treated as none.
    /// </summary>
    Quaternion target = Quaternion.identity;
	
	public bool reachedTarget;
	
	public Transform moonCarrier;
	
	public bool moveCarrier;
	
	float animTime = 10;
	float startTime;
	
	public virtual void Start ()
	{
		if(axis==null )
		createAxis();
	}
	
	public virtual void createAxis (){
		axis = new GameObject("REVOLUTION AXIS");
		axis.transform.parent = planetMain;
	}

	public virtual void  SetAutomatic ( bool auto , float speed , float angle  )
	{
		automatic = auto;
		autoSpeed = speed;
	
		// OrthoNormalize makes ref2 perpendicular to the planet-to-moon direction and fills orbitAxis
		// with the third axis, which becomes the orbit axis.
		Vector3 ref1 = (transform.position - planetMain.position).normalized;
		// The angle is in radians, and the resulting axis is perpendicular to both this reference
		// direction and the planet-to-moon direction.
		Vector3 ref2 = new Vector3(Mathf.Cos(angle) , Mathf.Sin(angle) , 0);
		Vector3 orbitAxis = Vector3.zero;
		Vector3.OrthoNormalize(ref ref1 , ref ref2, ref orbitAxis );
		
		if(axis==null )
		createAxis();
		
		axis.transform.position = orbitAxis ;
		
	}  

	public virtual void  SetAutomatic ( bool auto , float speed , Vector3 orthoTo  )
	{
		automatic = auto;
		autoSpeed = speed;

		Vector3 ref1 = (transform.position - planetMain.position).normalized;
		Vector3 ref2 =  orthoTo;
		Vector3 orbitAxis = Vector3.zero;
		Vector3.OrthoNormalize(ref ref1 , ref ref2, ref orbitAxis );
		
		if(axis==null )
		createAxis();
		
		axis.transform.position = orbitAxis ;
	}

	public virtual void  SetTargetPosition (Vector3 targetPosition , float speed  )
	{
		target = Quaternion.LookRotation(targetPosition);

		reachedTarget =false;
		// Pointing the carrier's forward at the moon before parenting means that turning the
		// carrier to LookRotation(target) later swings the moon onto that direction.
		moonCarrier.LookAt(transform.position);
		transform.parent = moonCarrier;
		
		// The duration grows with both the angle and the speed argument: 90 degrees at speed 0.01
		// gives 10 * 90 * 0.01 = 9 seconds.
		animTime = 10 * Quaternion.Angle(moonCarrier.localRotation, target ) * speed ;
		startTime = Time.time;
		StartCoroutine ( ReachTarget() );
	}
	
	public virtual IEnumerator ReachTarget ()
	{
		while (!reachedTarget)
		{
			// Slerp starts from the already-moved rotation each frame, so the carrier closes in
			// faster than animTime suggests; the loop snaps and ends within 0.2 degrees.
			float perc =  (Time.time - startTime) / animTime;
			moonCarrier.localRotation = Quaternion.Slerp(moonCarrier.localRotation , target , perc);

			if(moonCarrier.transform.localRotation == target ||   Quaternion.Angle(moonCarrier.localRotation, target ) < 0.2f  )
			{
				reachedTarget = true;
				moonCarrier.localRotation = (target);
			}
			
			yield return null;
		}
	}
	
	public virtual void  SetTargetPosition (Transform targetObject , float speed  )
	{
		Vector3 targetPosition = -targetObject.position;
		
		target = Quaternion.LookRotation(targetPosition);
		
		reachedTarget =false;
		moonCarrier.LookAt(transform.position);
		transform.parent = moonCarrier;
		
		// Here speed is in degrees per second: 60 degrees at speed 30 gives 2 seconds. Without
		// moveCarrier the moon stays reparented but nothing animates.
		animTime = Quaternion.Angle(moonCarrier.localRotation, target ) / speed;
		startTime = Time.time;

		if(moveCarrier )
		StartCoroutine ( ReachTargetObject(targetObject) );
	}
	
	public virtual IEnumerator ReachTargetObject (Transform targetObject )
	{
		Quaternion start = moonCarrier.localRotation;
		Quaternion rot = Quaternion.FromToRotation( transform.position - planetMain.transform.position ,  targetObject.position - planetMain.transform.position );
		// This replaces the caller's target with the turn from the planet-to-moon direction onto
		// the planet-to-object direction, applied on top of the carrier's current rotation.
		target = rot * moonCarrier.localRotation;
		
		while (!reachedTarget)
		{
			
			// Interpolating from the fixed start reaches the target when perc hits 1 at animTime,
			// because Slerp clamps its factor.
			float perc =  (Time.time - startTime ) / animTime;
			moonCarrier.localRotation = Quaternion.Slerp(start , target , perc );
			
			if(moonCarrier.transform.localRotation == target ||   Quaternion.Angle(moonCarrier.localRotation, target ) < 0.01f  )
			{
				reachedTarget = true;
				moonCarrier.localRotation = (target);
			}
			
			yield return null;
		}
	}

	public virtual void  DisableTarget ()
	{
		target = Quaternion.identity ;
		transform.parent = planetMain;
	}
	
	public virtual void  Update ()
	{

		if(target != Quaternion.identity )
			return ;
	
		if(automatic == true)
		{
			// Eases currSpeed toward autoSpeed by 1% of the gap per frame.
			currSpeed = Mathf.Lerp(currSpeed , autoSpeed , 0.01f );
			transform.RotateAround (planetMain.position , axis.transform.position , currSpeed * Time.deltaTime);
			Debug.DrawLine ( planetMain.position , planetMain.position + axis.transform.position * 15 , Color.green);
		}
		else
		{
			bool vis = isMoonVisible (); 
			// Detaching toggles only while the moon is on screen; otherwise audio1 plays, without
			// being restarted if it is already playing.
			if ( InputManager.IsSecondaryActionButtonDown() && detatchActive   )
			{
				if(vis)
				{
					if(transform.parent==null )
					{
						transform.parent = planetMain;
					}
					else
					{
						transform.parent = null;
						
					}
				}
				else
				{
					if(audio1 != null)
						if(!audio1.isPlaying)
						audio1.Play ();
				}
			}
			
			// During an eclipse, an attached off-screen moon is swung toward the planet-to-sun
			// line at 2 degrees per second until it is within 3 degrees of it.
			if(  transform.parent == planetMain  && eclipseManager.isEclipseNow() && vis == false )
			{
				Vector3 eclipseDirection = (sun.position - planetMain.position).normalized;
				Vector3 currDirection =  (transform.position - planetMain.position).normalized;
				Vector3 point = Vector3.Cross(currDirection , eclipseDirection ).normalized;		
				
				float rot = Vector3.Angle(currDirection , eclipseDirection );
				
				if(rot > 3)
				transform.RotateAround (planetMain.position ,  point  ,2 * Time.deltaTime);
				
			}
		}
	}

	public virtual bool  isMoonVisible (){

		Vector3 viewportPos = cam.WorldToViewportPoint(transform.position);
		
		float dot = Vector3.Dot (transform.position - cam.transform.position , cam.transform.forward );

		// The horizontal bounds reach past the screen edges (-0.4 to 1.4), and the lower 30% is
		// excluded. The dot test rejects points behind the camera.
		bool vis = viewportPos.x  > -0.4f
		&& 	viewportPos.x  < 1.4f
		&&	viewportPos.y  > 0.3f
		&&  viewportPos.y  < 1
		&&  dot > 0;
		
		return vis;		
		
	}
}
