/*
 * Holds the disc monitor's text meshes and the scramble duration in seconds.
 */
using UnityEngine;

[System.Serializable]
public class DiscMonitor
{
	public TextMesh sideText;
	public TextMesh errorText;
	public TextMesh completionText;
	
	public float scrambleTime = 0.5f;
}
