/*
 * Blends one color property of the renderer's material toward one of two targets as an external
 * InputMachine output crosses threshold, and can swap the material as well. Update acts only while
 * the output lies above minRangeExclusive and up to maxRangeInclusive. On entering that range it
 * reads the current color and primes the crossing flag. It starts a LerpColor coroutine on each
 * crossing and writes currentColor to the material every frame. LerpColor fills currentColor over
 * blendingTime, or by distance from threshold when addOutputValue is set.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class MaterialFromValue : MonoBehaviour {
	public InputMachine externalInputObject;
	public float minRangeExclusive = float.NegativeInfinity;
	public float threshold;
	public float maxRangeInclusive = float.PositiveInfinity;
	public float blendingTime;
	public bool swapMaterial;
	public MyMaterials underThresholdInclusive;
	public MyMaterials overThreshold;
	public colorType colorType;
	
	public bool addOutputValue;
	public float outputValueScale;

	private Color currentColor;
	public bool SwappingToOverThreshold;
	private bool colorsInitialized;
	
	/// <summary>
	/// An infinite blending time keeps the coroutine running, so the color tracks the output for as
	/// long as it stays on one side.
	/// </summary>
	public virtual void Start () {
		if (addOutputValue == true)
			blendingTime = float.PositiveInfinity;
	}
	
	public virtual void Update () {
		if ((externalInputObject.output > minRangeExclusive) && (externalInputObject.output <= maxRangeInclusive)){
			// The flag is set opposite to the current side, so the check below always starts a
			// blend toward the side the output is on when the range is entered.
			if (!colorsInitialized){
				if (externalInputObject.output > threshold)
					SwappingToOverThreshold = false;
				else
					SwappingToOverThreshold = true;
			
				if (this.colorType == colorType.MainColor)
					currentColor = renderer.material.GetColor("_Color");
				if (this.colorType == colorType.SpecColor)
					currentColor = renderer.material.GetColor("_SpecColor");
				if (this.colorType == colorType.EmissiveColor)
					currentColor = renderer.material.GetColor("_Emission");	
				if (this.colorType == colorType.ReflectionColor)
					currentColor = renderer.material.GetColor("_ReflectColor");
			
				colorsInitialized = true;
			}
			
			if ((externalInputObject.output > threshold) && !SwappingToOverThreshold){
				if (swapMaterial) renderer.material = overThreshold.myMaterial;
				SwappingToOverThreshold = true;
				StartCoroutine(LerpColor(currentColor, overThreshold.myColor, true));
			} else if ((externalInputObject.output <= threshold) && SwappingToOverThreshold){
				if (swapMaterial) renderer.material = underThresholdInclusive.myMaterial;
				SwappingToOverThreshold = false;
				StartCoroutine(LerpColor(currentColor, underThresholdInclusive.myColor, false));
			}
			
			if (this.colorType == colorType.MainColor)
				renderer.material.SetColor("_Color", currentColor);
			if (this.colorType == colorType.SpecColor)
				renderer.material.SetColor("_SpecColor", currentColor);
			if (this.colorType == colorType.EmissiveColor)
				renderer.material.SetColor("_Emission", currentColor);
			if (this.colorType == colorType.ReflectionColor)
				renderer.material.SetColor("_ReflectColor", currentColor);
		} else {
			colorsInitialized = false;
		}
	}
	
	public IEnumerator LerpColor(Color startColor, Color targetColor, bool isSwappingToOverThreshold){
		float t = 0;
		
		// The loop ends early once a crossing the other way flips SwappingToOverThreshold, so only
		// the newest coroutine keeps writing currentColor. For example, blendingTime 2 reaches the
		// target after about two seconds.
		while ((t < blendingTime) && (SwappingToOverThreshold == isSwappingToOverThreshold)){		
			t += Time.deltaTime;
			
			if (!addOutputValue)
				currentColor = Color.Lerp(startColor, targetColor, t / blendingTime);
			else
				currentColor = Color.Lerp(startColor, targetColor, Mathf.Abs(externalInputObject.output - threshold) / outputValueScale);
			yield return null;
		}
		// A blending time of zero runs no step above, so the target is set at once.
		if (SwappingToOverThreshold == isSwappingToOverThreshold)
			currentColor = targetColor;
	}
}
