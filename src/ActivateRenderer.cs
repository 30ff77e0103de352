/*
 * Hides this object's renderer at start, then reveals it and sets ok when anything enters its
 * trigger.
 */
using UnityEngine;

[System.Serializable]
public class ActivateRenderer : MonoBehaviour {
	public bool ok;
	
	public virtual void Start () {
		renderer.enabled = false;	
	}
	
	public virtual void OnTriggerEnter () {
		renderer.enabled = true;
		ok = true;
	}
	
	public virtual void Main () {
	}
}
