/*
 * Moves, rotates and scales the host transform in LateUpdate from up to three InputMachines per
 * property, one per axis. Each axis with an assigned machine either follows its output times
 * factor or, when relative, adds the change in output since last frame times factor. lastAxisValue
 * keeps that previous output. Rotation always works from the change in output, scaled by frame
 * time when relative.
 */
using System;
using UnityEngine;

/*
Instructions
This script uses values from InputMachines in order to set the 
transform values of the host
*/

[Serializable]
public class inputVariables{
	public InputMachine externalInputObject;
	public float factor = 1.0F;
	/// <summary>
	/// Not serialized, so it starts at 0 and the first relative update applies the whole current
	/// output.
	/// </summary>
	[NonSerialized] public float lastAxisValue;
}

[Serializable]
public class axisVariables{
	public inputVariables x;
	public inputVariables y;
	public inputVariables z;
}

[Serializable]
public class TransformFromValues : MonoBehaviour {
	public bool relative = true;
	public bool relativeAxis = true;
	public axisVariables setPosition;
	public axisVariables setRotation;
	public axisVariables setScale;
	
	public virtual void LateUpdate () {//Late Update so that is computes after the Input Machine
		UpdatePosition(setPosition);
		UpdateRotation(setRotation);
		UpdateScale(setScale);
	}
	
	/// <summary>
	/// Each axis reads the whole localPosition, changes one component and writes it back, because
	/// the property returns a copy of the vector.
	/// </summary>
	public virtual void UpdatePosition(axisVariables currentVector){
		if (currentVector.x.externalInputObject){
			// For example, relative with factor 2 and output rising from 3 to 4 moves x by 2; not
			// relative, x becomes 8.
			float finalX = UpdateTransformAxis(currentVector.x.externalInputObject.output, currentVector.x.lastAxisValue, currentVector.x.factor, transform.localPosition.x);
			
			Vector3 currentPosition = transform.localPosition;
			currentPosition.x = finalX;
			transform.localPosition = currentPosition;
			
			currentVector.x.lastAxisValue = currentVector.x.externalInputObject.output;
		}
		if (currentVector.y.externalInputObject){
			float finalY = UpdateTransformAxis(currentVector.y.externalInputObject.output, currentVector.y.lastAxisValue, currentVector.y.factor, transform.localPosition.y);
			
			Vector3 currentPosition = transform.localPosition;
			currentPosition.y = finalY;
			transform.localPosition = currentPosition;
			
			currentVector.y.lastAxisValue = currentVector.y.externalInputObject.output;
		}
		if (currentVector.z.externalInputObject){
			float finalZ = UpdateTransformAxis(currentVector.z.externalInputObject.output, currentVector.z.lastAxisValue, currentVector.z.factor, transform.localPosition.z);
			
			Vector3 currentPosition = transform.localPosition;
			currentPosition.z = finalZ;
			transform.localPosition = currentPosition;
			
			currentVector.z.lastAxisValue = currentVector.z.externalInputObject.output;
		}
	}
	
	public virtual void UpdateRotation(axisVariables currentVector){
		Vector3 rightAxis = Vector3.zero;
		Vector3 upAxis = Vector3.zero;
		Vector3 forwardAxis = Vector3.zero;
		// The axes are read once before any rotation, so the y and z turns use the orientation
		// from before the x turn.
		if (relativeAxis){
			rightAxis = transform.right;
			upAxis = transform.up;
			forwardAxis = transform.forward;
		} else {
			rightAxis = Vector3.right;
			upAxis = Vector3.up;
			forwardAxis = Vector3.forward;
		}
		// Restoring the saved local position after the turns means rotation can change only
		// orientation.
		Vector3 initialTransformPosition = transform.localPosition;
		
		if (currentVector.x.externalInputObject){
			// For example, relative with factor 90 and output rising by 1 in a 0.02 s frame turns
			// 1.8 degrees; not relative, it turns 90.
			transform.RotateAround(transform.position, rightAxis, UpdateTransformAxisRotation(currentVector.x.externalInputObject.output, currentVector.x.lastAxisValue, currentVector.x.factor, transform.localEulerAngles.x));
			
			currentVector.x.lastAxisValue = currentVector.x.externalInputObject.output;
		}
		if (currentVector.y.externalInputObject){
			transform.RotateAround(transform.position, upAxis, UpdateTransformAxisRotation(currentVector.y.externalInputObject.output, currentVector.y.lastAxisValue, currentVector.y.factor, transform.localEulerAngles.y));
			
			currentVector.y.lastAxisValue = currentVector.y.externalInputObject.output;
		}
		if (currentVector.z.externalInputObject){
			transform.RotateAround(transform.position, forwardAxis, UpdateTransformAxisRotation(currentVector.z.externalInputObject.output, currentVector.z.lastAxisValue, currentVector.z.factor, transform.localEulerAngles.z));
			
			currentVector.z.lastAxisValue = currentVector.z.externalInputObject.output;
		}
		transform.localPosition = initialTransformPosition;
	}
	
	/// <summary>
	/// Scale follows the same rule as position; not relative, an output of 0 sets that axis's scale
	/// to 0.
	/// </summary>
	public virtual void UpdateScale(axisVariables currentVector){
		if (currentVector.x.externalInputObject){
			float finalX = UpdateTransformAxis(currentVector.x.externalInputObject.output, currentVector.x.lastAxisValue, currentVector.x.factor, transform.localScale.x);
			
			Vector3 currentScale = transform.localScale;
			currentScale.x = finalX;
			transform.localScale = currentScale;
			
			currentVector.x.lastAxisValue = currentVector.x.externalInputObject.output;
		}
		if (currentVector.y.externalInputObject){
			float finalY = UpdateTransformAxis(currentVector.y.externalInputObject.output, currentVector.y.lastAxisValue, currentVector.y.factor, transform.localScale.y);
			
			Vector3 currentScale = transform.localScale;
			currentScale.y = finalY;
			transform.localScale = currentScale;
			
			currentVector.y.lastAxisValue = currentVector.y.externalInputObject.output;
		}
		if (currentVector.z.externalInputObject){
			float finalZ = UpdateTransformAxis(currentVector.z.externalInputObject.output, currentVector.z.lastAxisValue, currentVector.z.factor, transform.localScale.z);

			Vector3 currentScale = transform.localScale;
			currentScale.z = finalZ;
			transform.localScale = currentScale;
			
			currentVector.z.lastAxisValue = currentVector.z.externalInputObject.output;
		}
	}
	
	/// <summary>
	/// Relative adds the output change times factor to the current axis value; otherwise the axis
	/// becomes output times factor.
	/// </summary>
	public virtual float UpdateTransformAxis(float currentAxisOutput, float lastAxisValue, float currentAxisFactor, float transformAxis){
		float axisOffset = 0.0F;
		float axis = 0.0F;
		if (relative){
			axisOffset = currentAxisOutput - lastAxisValue;
			axis = transformAxis + axisOffset * currentAxisFactor;
		} else {
			axisOffset = currentAxisOutput;
			axis = axisOffset * currentAxisFactor;
		}
		return axis;
	}
	
	/// <summary>
	/// Returns an angle to turn this frame. When relative, it is also scaled by Time.deltaTime, so
	/// the same change turns less at higher frame rates.
	/// </summary>
	public virtual float UpdateTransformAxisRotation(float currentAxisOutput, float lastAxisValue, float currentAxisFactor, float transformAxis){
		float axisOffset = currentAxisOutput - lastAxisValue;
		if (!relative)
			return axisOffset * currentAxisFactor;
		else
			return (axisOffset * currentAxisFactor * Time.deltaTime);
	}
}
