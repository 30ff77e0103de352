/*
 * Each frame sets this renderer's material alpha to twice the TX colour alpha; for example, 0.25
 * gives 0.5.
 */
using UnityEngine;

[System.Serializable]
public class AlphaAlign : MonoBehaviour {
	public GUITexture TX;

	public virtual void Update () {
		float alpha = 2*TX.color.a;
		var c = renderer.material.color;
		c.a = alpha;
		renderer.material.color = c;
	}
	
	public virtual void Main () {
	}
}
