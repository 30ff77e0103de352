/*
 * Serializable data pairing six planet-setup flags with a percentage weight.
 */
using UnityEngine;
using System;

[System.Serializable]
public class PlanetGeneration {
	public bool moonIsPresent;
	public bool isMirror;
	public bool autoRotate;
	public bool autoRevolution;
	public bool isNear;
    public bool isInEclipse;

	/// <summary>
	/// Copies each flag straight into its field; no combination is rejected.
	/// </summary>
	public PlanetGeneration(bool moonIsPresent, bool isMirror, bool autoRotate, bool autoRevolution, bool isNear, bool isInEclipse) {
		this.moonIsPresent = moonIsPresent;
		this.isMirror = isMirror;
		this.autoRotate = autoRotate;
		this.autoRevolution = autoRevolution;
		this.isNear = isNear;
        this.isInEclipse = isInEclipse;
    }
}

[System.Serializable]
public struct PlanetGenerationPercentage {
	public PlanetGeneration planetGeneration;
	/// <summary>
	/// Stored as given; nothing here checks its range or that the weights sum to any total.
	/// </summary>
	public float percent;
	
	public PlanetGenerationPercentage(PlanetGeneration planetGeneration, float percent) {
		this.planetGeneration = planetGeneration;
		this.percent = percent;
	}
}
