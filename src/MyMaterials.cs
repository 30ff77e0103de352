/*
 * Serializable pairing of a material with a colour; no behaviour of its own.
 */
using UnityEngine;

[System.Serializable()]
public class MyMaterials 
{
	public Material myMaterial;
	public Color myColor;
}
