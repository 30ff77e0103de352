/*
 * Spins the object about its local up axis at speed degrees per second.
 */
using UnityEngine;

[System.Serializable]
public class RotatePointer : MonoBehaviour
{
	public float speed = 10.0f;
	public virtual void Update()
	{
		transform.Rotate(Vector3.up * Time.deltaTime * speed);
	}
}
