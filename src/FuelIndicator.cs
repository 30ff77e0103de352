/*
 * Each frame sets the x position factor of the sibling TransformFromValues to the fuel bar output
 * times factor times 0.0001.
 */
using System;
using UnityEngine;

[Serializable][RequireComponent(typeof(TransformFromValues))]
public class FuelIndicator : MonoBehaviour {
	public TransformFromValues iTransform;
	public InputMachine fuelBar;
	public float factor = 1.0F;
	
	public virtual void Start () {
		iTransform = (TransformFromValues) gameObject.GetComponent(typeof(TransformFromValues));
	}
	
	public virtual void Update () {
		iTransform.setPosition.x.factor = fuelBar.output * factor * 0.0001F;
	}
}
