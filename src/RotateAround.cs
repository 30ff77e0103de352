/*
 * Each frame, orbits this object around parentPlanet's position, first about the planet's right
 * axis, then its up axis, turning at xSpeed and ySpeed degrees per second.
 */
using UnityEngine;

[System.Serializable]
public class RotateAround : MonoBehaviour
{
    public Transform parentPlanet;

    public float xSpeed;
    public float ySpeed;

    public RotateAround()
    {
        xSpeed = 0.5f;
        ySpeed = 0.5f;
    }

    public virtual void Update()
    {
        transform.RotateAround(parentPlanet.position, parentPlanet.right, xSpeed * Time.deltaTime);
        transform.RotateAround(parentPlanet.position, parentPlanet.up, ySpeed * Time.deltaTime);
    }
}
