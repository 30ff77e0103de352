/*
 * Plain data holder with no logic; the System.Serializable attribute lets Unity serialize its
 * public fields.
 */
using UnityEngine;

[System.Serializable]
public class LevelValues {
    public bool debugData;
    public int xDistance;
	public int yDistance;
	public int zDistance;
	public float mmDistance;
	public int planetIndex;
}
