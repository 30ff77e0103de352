/*
 * Feeds a value from an external InputMachine into the InputMachine on the same object each frame.
 * The external output times modifier can replace the local limits, step or time values. The change
 * in external output since the last frame, times modifier, can shift the local start value through
 * its own CheckLimits. For example, an external change from 2 to 3 with modifier 2 adds 2.
 */
using System;
using UnityEngine;

[Serializable][RequireComponent(typeof(InputMachine))]
public class InheritValues : MonoBehaviour {
	public InputMachine externalInputObject;
	public bool setMaxX;
	public bool setMinX;
	public bool setStepValueX;
	public bool setTimeValueX;
	public bool setOutput;
	public bool setOnlyWhenNoInput;
	public float modifier = 1.0F;
	
	private InputMachine localInputMachine;
	private float oldOutput;
	
	public virtual void Start () {
		localInputMachine = (InputMachine) gameObject.GetComponent(typeof(InputMachine));
	}
	
	public virtual void Update () {
		// oldOutput updates before the early return, so a change made while local input pauses
		// copying is dropped rather than applied later.
		float difference = externalInputObject.output - oldOutput;
		oldOutput = externalInputObject.output;
		float finalOutput = modifier * externalInputObject.output;
		if (setOnlyWhenNoInput && localInputMachine.receivingInput) return;
		if (setMaxX)
			localInputMachine.maxX = InhertiValues(finalOutput);
		if (setMinX)
			localInputMachine.minX = InhertiValues(finalOutput);
		if (setStepValueX)
			localInputMachine.stepValueX = InhertiValues(finalOutput);
		if (setTimeValueX)
			localInputMachine.timeValueX = InhertiValues(finalOutput);
		if (setOutput)
			localInputMachine.startValueX = localInputMachine.CheckLimits(localInputMachine.startValueX + difference * modifier);
	}
	
	public virtual float InhertiValues(float setToValue){
		return setToValue;
	}
}
