/*
 * Hides the leading indicators in proportion to the PlanetData distance vector's length over
 * maxDistance.
 */
using UnityEngine;

[System.Serializable]
public class DistanceArtifact : MonoBehaviour {
	public Renderer[] indicators;
	
	public float maxDistance = 1000.0f;

	public virtual void Start() {
		float totalDistance = new Vector3 (PlanetData.xDistance, PlanetData.yDistance, PlanetData.zDistance).magnitude;
		
		// E.g. 4 indicators at half maxDistance: 0–1 hidden, 2–3 shown.
		int indicatorOn = (int)(indicators.Length * totalDistance / maxDistance);
		int i;
		
		for (i = 0; i < indicators.Length; i++) {
			indicators[i].gameObject.SetActive(i >= indicatorOn);
		}
	}
}
