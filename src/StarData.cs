/*
 * Holds a star's index, -1 by default, and its position.
 */
using UnityEngine;

[System.Serializable]
public class StarData : MonoBehaviour
{
	public int starIndex = -1;
	public Vector3 starPosition = Vector3.zero;
}
