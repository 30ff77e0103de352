/*
 * Spins the object about its local x axis at a random 0–200 degrees per second, drawn anew each
 * frame.
 */
using UnityEngine;

[System.Serializable]
public class BeaconArtifactAnimate : MonoBehaviour {
	public virtual void Update () {
		transform.Rotate(Vector3.right * Time.deltaTime * (200f * Random.value));
	}
	
	public virtual void Main () {
	}
}
