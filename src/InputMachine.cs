/*
 * Turns player input into a bounded float output that other components read every frame. Update
 * copies the selector's selection state and runs ExecuteInput when the input type's condition
 * holds, or every frame for auto. It then stores CheckLimits of startValueX in output.
 * ExecuteInput changes startValueX according to behaviorType, often through UpdatePerSeconds. With
 * authored output on, it instead moves an index through authoredValues and wraps it by outputType.
 * CheckLimits can also rewrite startValueX and flip stepValueXSign.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// With authoredOutput on, an index moves alongside each step, and the value at that index replaces
/// the computed value.
/// </summary>
[Serializable]
public class AuthoredVariables{
	public bool authoredOutput;
	public float[] authoredValues;
	public int startIndexAuthored;
	public int currentIndexAuthored;
}

[Serializable]
public class InputMachine : MonoBehaviour {
	public Selector selector;
	public bool isCurrentlySelected;
	public bool receivingInput;
	public int interfaceCode;
	public outputType outputType;
	public inputType inputType;
	public behaviorType behaviorType;
	
	public AuthoredVariables authoredVariables = new AuthoredVariables();
	
	public float minX;
	public float startValueX;
	public float maxX;
	
	public stepType stepType;
	public float stepValueX;
	/// <summary>
	/// Step direction, forced to +1 or -1 at Start and flipped by pingPong limits.
	/// </summary>
	public int stepValueXSign = 1;
	public AnimationCurve stepCurveX = new AnimationCurve(new Keyframe(0.0F, 0.0F), new Keyframe(1.0F, 1.0F));

	public timeType timeType;
	public float timeValueX;
	public AnimationCurve timeCurveX = new AnimationCurve(new Keyframe(0.0F, 0.0F), new Keyframe(1.0F, 1.0F));
	
	/// <summary>
	/// True while the coroutine started by a click with increaseOverTime runs; the next click stops
	/// it.
	/// </summary>
	private bool LateExecute;
	/// <summary>
	/// Seconds gathered since the last whole step in UpdatePerSeconds.
	/// </summary>
	private float stepTimer;

	/// <summary>
	/// Slide deflection for this frame. It stays zero unless a slide input is active, and it sets
	/// slide step direction and rate.
	/// </summary>
	private float axisValue;
	
	public float output;
	
	public virtual void Start () {
		//Check for some errors
		if (authoredVariables.authoredValues.Length < 1)
			authoredVariables.authoredOutput = false;
			
		// An out-of-range start index falls back to 0; an empty array has already turned authored
		// output off, so no entry is read.
		if ((authoredVariables.authoredValues.Length - 1) < authoredVariables.startIndexAuthored)
			authoredVariables.startIndexAuthored = 0;
		
		//Set startValue and maxX/minX if Clamped/Infinite
		if (authoredVariables.authoredOutput){
			authoredVariables.currentIndexAuthored = authoredVariables.startIndexAuthored;
			startValueX = authoredVariables.authoredValues[authoredVariables.currentIndexAuthored];
		}
		// Infinite bounds mean CheckLimits never clips here, so authored wrapping happens on the
		// index in ExecuteInput instead.
		if (this.outputType == outputType.infinite || authoredVariables.authoredOutput){
			maxX = float.PositiveInfinity;
			minX = float.NegativeInfinity;
		}
		
		//Setup start variables
		stepTimer = 0;
		// Mathf.Sign returns 1 for zero, so a sign of 0 becomes 1.
		stepValueXSign = (int)Mathf.Sign(stepValueXSign);
		output = startValueX;
		// Without an assigned selector, one on the same object is used; auto input needs none
		// because it runs unselected.
		if (!selector){
			if (gameObject.GetComponent(typeof(Selector))){
				selector = (Selector) gameObject.GetComponent(typeof(Selector));
			} else if (this.inputType != inputType.auto)
				Debug.Log("Selector not assigned to " + gameObject.name + " - Interface Code: " + interfaceCode);
		}
	}
	
	public virtual void Update () {
		//Selector info on whether is the currently selected object or not
		if (selector)
			isCurrentlySelected = selector.isCurrentlySelected;
		
		// Reset each frame so receivingInput and axisValue reflect only this frame; ExecuteInput
		// sets receivingInput to true again.
		receivingInput = false;
		axisValue = 0;
		
		if (isCurrentlySelected){
			if ((this.inputType == inputType.click) && InputManager.IsActionButtonDown()){
				startValueX = ExecuteInput();
			}
			
			if ((this.inputType == inputType.hold) && InputManager.GetActionButton()){
				startValueX = ExecuteInput();
			}
			
			if (this.inputType == inputType.verticalSlide){
				if (InputManager.IsInteractingY()){
					axisValue = InputManager.GetNavigationInteractionY();
					startValueX = ExecuteInput();
				}
			} else if (this.inputType == inputType.horizontalSlide){
				if (InputManager.IsInteractingX()){
					axisValue = InputManager.GetNavigationInteractionX();
					startValueX = ExecuteInput();
				}
			}
		}

		// Auto machines run every frame whether or not they are selected.
		if (this.inputType == inputType.auto)
			startValueX = ExecuteInput();
		
		//Normal Output
		output = CheckLimits(startValueX);
	}
	
	/// <summary>
	/// Updates startValueX from behaviorType and inputType and returns it; Update writes the result
	/// back to startValueX.
	/// </summary>
	public virtual float ExecuteInput(){
		
		receivingInput = true;
		
		//Sort out behaviourType
		//-----------------------------------------------------------------

		if (this.behaviorType == behaviorType.increaseByValue && (this.inputType == inputType.click)){
			// A click steps once. For example, stepValueX 0.5 with sign -1 moves 2 to 1.5 and the
			// authored index down by one.
			if (this.stepType == stepType.valueType){
				startValueX += stepValueX * stepValueXSign;
				authoredVariables.currentIndexAuthored = authoredVariables.currentIndexAuthored + stepValueXSign;
			}
		} else if (this.behaviorType == behaviorType.increaseByValue && (this.inputType == inputType.hold || this.inputType == inputType.auto)){
			// Hold and auto take one step per second of input. With stepValueX 0 they drift by
			// Time.deltaTime each frame instead.
			if (this.stepType == stepType.valueType)
				startValueX = UpdatePerSeconds(1.0F, true);
		} else if (this.behaviorType == behaviorType.increaseByValue && (this.inputType == inputType.verticalSlide || this.inputType == inputType.horizontalSlide)){
			// The 0 seconds passed here is replaced by 0.1 divided by the absolute deflection. A
			// full deflection steps every 0.1 s and half deflection every 0.2 s.
			startValueX = UpdatePerSeconds(0, false);		
		}

		// The click toggles a coroutine that calls UpdatePerSeconds every frame and writes
		// startValueX directly until the next click.
		if ((this.behaviorType == behaviorType.increaseOverTime) && (this.inputType == inputType.click)){
			if (!LateExecute){
				StartCoroutine("LateExecuteInput");
				LateExecute = true;
			} else {
				StopCoroutine("LateExecuteInput");
				LateExecute = false;
			}
		} else if (this.behaviorType == behaviorType.increaseOverTime){
			if (this.timeType == timeType.valueType)
				startValueX = UpdatePerSeconds(timeValueX, true);
		}
		//If behavior is Boolean then the value must be one, works when stepValueX is set to 0
		if (this.behaviorType == behaviorType.setBoolean)
			stepValueX = 1;
			
		// A click toggles between stepValueX and 0, and setBoolean forces stepValueX to 1 first,
		// so it flips 0 and 1. The authored index jumps to the last or first entry to match.
		if ((this.behaviorType == behaviorType.setValue || this.behaviorType == behaviorType.setBoolean) && (this.inputType == inputType.click)){
			if (startValueX != stepValueX){
				startValueX = stepValueX;
				authoredVariables.currentIndexAuthored = authoredVariables.authoredValues.Length - 1;
			} else {
				startValueX = 0;
				authoredVariables.currentIndexAuthored = 0;
			}
		} else if (this.behaviorType == behaviorType.setValue || this.behaviorType == behaviorType.setBoolean){
			// Hold keeps the value at stepValueX while held. CheckReceivingInput resets it to 0 on
			// the first frame without input.
			if (this.inputType == inputType.hold){
				startValueX = stepValueX;
				authoredVariables.currentIndexAuthored = authoredVariables.authoredValues.Length - 1;
				if (!IsInvoking("CheckReceivingInput")) StartCoroutine(CheckReceivingInput());
			}
		} 

		//Sort out outputType
		//-----------------------------------------------------------------
		if (authoredVariables.authoredOutput){
			// Past the end, clamp and infinite stay on the last entry and loop goes to the first.
			// PingPong turns back to the second-last entry and reverses. For example, with four
			// entries an index of 4 becomes 3, 0 or 2.
			if (authoredVariables.currentIndexAuthored > (authoredVariables.authoredValues.Length - 1)){
				if (this.outputType == outputType.clamp || this.outputType == outputType.infinite){
					authoredVariables.currentIndexAuthored = authoredVariables.authoredValues.Length - 1;
				}
				if (this.outputType == outputType.loop){
					authoredVariables.currentIndexAuthored = 0;
				}
				if (this.outputType == outputType.pingPong){
					authoredVariables.currentIndexAuthored = authoredVariables.authoredValues.Length - 2;
					stepValueXSign = -stepValueXSign;
				}
			}
			// Below zero mirrors this: clamp and infinite stay at 0, loop jumps to the last entry,
			// and pingPong goes to 1 and reverses.
			if (authoredVariables.currentIndexAuthored < 0){
				if (this.outputType == outputType.clamp || this.outputType == outputType.infinite){
					authoredVariables.currentIndexAuthored = 0;
				}
				if (this.outputType == outputType.loop){
					authoredVariables.currentIndexAuthored = authoredVariables.authoredValues.Length - 1;
				}
				if (this.outputType == outputType.pingPong){
					authoredVariables.currentIndexAuthored = 1;
					stepValueXSign = -stepValueXSign;
				}
			}
			
			// The authored entry overwrites whatever the behavior computed.
			startValueX = authoredVariables.authoredValues[authoredVariables.currentIndexAuthored];
		}

		return startValueX;
	}
	
	
	/// <summary>
	/// Runs every frame until a second click stops it. The return value is ignored because
	/// UpdatePerSeconds writes startValueX itself.
	/// </summary>
	public virtual IEnumerator LateExecuteInput(){
		while (true){
			UpdatePerSeconds(timeValueX, true);
			yield return null;
		}
	}
	
	/// <summary>
	/// Advances startValueX by a continuous drift when stepValueX is 0, and by a whole step
	/// whenever stepTimer passes seconds.
	/// </summary>
	public virtual float UpdatePerSeconds(float seconds, bool increaseOverTimeBool){
		if (!increaseOverTimeBool) {
			// A deflection of 0 gives an infinite interval, so no timed step happens.
			seconds = 0.1F / Mathf.Abs(axisValue);
			if (stepValueX == 0){
				// For example, deflection 0.5 at 60 frames per second adds about 0.0083 per frame.
				startValueX += Time.deltaTime * stepValueXSign * axisValue;
				authoredVariables.currentIndexAuthored = authoredVariables.currentIndexAuthored + (int)Mathf.Floor(stepValueXSign * axisValue);
			}
		} else {
			// Here timeValueX is the seconds one unit takes; for example, timeValueX 4 adds 0.25
			// per second. The authored index moves a whole entry every frame.
			if (stepValueX == 0){
				if (timeValueX != 0)
					startValueX = startValueX + Time.deltaTime * stepValueXSign / timeValueX + axisValue;
				else
					startValueX = startValueX + Time.deltaTime * stepValueXSign + axisValue;
				authoredVariables.currentIndexAuthored = authoredVariables.currentIndexAuthored + stepValueXSign + (int)Mathf.Floor(axisValue);
			}
		}
		
		stepTimer += Time.deltaTime;
		// Mathf.Sign(0) is 1, so non-slide steps follow stepValueXSign alone, while slide steps
		// follow the deflection's direction.
		if (stepTimer > seconds) {
			startValueX += stepValueX * stepValueXSign * Mathf.Sign(axisValue);
			authoredVariables.currentIndexAuthored = authoredVariables.currentIndexAuthored + (int)(stepValueXSign * Mathf.Sign(axisValue));
			stepTimer = 0;
		}
		return startValueX;
	}
	
	/// <summary>
	/// Returns the value to output and may rewrite startValueX. Clamp pins it, pingPong reflects
	/// the overshoot and reverses, and loop returns the crossed bound while moving startValueX to
	/// the opposite bound. For example, pingPong with max 10 and value 12 gives 8. An out-of-range
	/// value under any other type returns 0.
	/// </summary>
	public virtual float CheckLimits(float valueToCheck){
		float checkedValue = 0;
		
		if (valueToCheck > maxX){
			if (this.outputType == outputType.clamp){
				startValueX = maxX;
				checkedValue = maxX;
			}
			if (this.outputType == outputType.pingPong){
				startValueX = maxX - (valueToCheck - maxX);
				stepValueXSign *= -1;
				checkedValue = startValueX;
			}
			if (this.outputType == outputType.loop){
				startValueX = minX;
				checkedValue = maxX;
			}
		} else if (valueToCheck < minX){
			if (this.outputType == outputType.clamp){
				startValueX = minX;
				checkedValue = minX;
			}
			if (this.outputType == outputType.pingPong){
				startValueX = minX + (minX - valueToCheck);
				stepValueXSign *= -1;
				checkedValue = startValueX;
			}
			if (this.outputType == outputType.loop){
				startValueX = maxX;
				checkedValue = minX;
			}
		} else {
			checkedValue = valueToCheck;
		}
		
		return checkedValue;
	}
	
	/// <summary>
	/// Waits a frame at a time until a frame passes without input, then resets value and authored
	/// index to 0 and ends.
	/// </summary>
	public virtual IEnumerator CheckReceivingInput(){
		while (true){
			if (receivingInput){
				yield return null;
			} else {
				startValueX = 0;
				authoredVariables.currentIndexAuthored = 0;
				yield break;
			}
		}
	}
}
