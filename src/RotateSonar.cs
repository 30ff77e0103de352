/*
 * Spins the object around its own forward axis at 100000 degrees per second.
 */
using UnityEngine;

[System.Serializable]
public class RotateSonar : MonoBehaviour
{
	public virtual void Start()
	{
	
	}
	
	public virtual void Update()
	{
		transform.RotateAround(transform.position, transform.forward, 100000 * Time.deltaTime);
	}
}
