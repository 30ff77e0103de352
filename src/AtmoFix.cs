/*
 * On awake, moves this renderer's material to render queue 10000, so it draws after lower queues.
 */
using UnityEngine;

[System.Serializable]
public class AtmoFix : MonoBehaviour {
	public virtual void Awake () {
		renderer.material.renderQueue = 10000;
	}
	
	public virtual void Main () {
	}
}
