/*
 * Per-input bounds; the infinite defaults leave an input unbounded, and output mirrors the input.
 */
using UnityEngine;

[System.Serializable()]
public class MyValues
{
	public InputMachine externalInputObject;
	public float maxThreshold = Mathf.Infinity;
	public float output;
	public float minThreshold = Mathf.NegativeInfinity;	
}
