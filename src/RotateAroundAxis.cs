/*
 * Spins the object every frame around each enabled local axis.
 */
using System;
using UnityEngine;

[Serializable]
public class RotateAroundAxis : MonoBehaviour
{
    public RotateAroundAxis() => speed = 20;
    /// <summary>
    /// Scaling by deltaTime makes speed mean degrees per second, so the default 20 turns 20 degrees
    /// each second.
    /// </summary>
    public virtual void Update() => transform.Rotate(!xAxis ? 0 : (Time.deltaTime * speed), !yAxis ? 0 : (Time.deltaTime * speed), !zAxis ? 0 : (Time.deltaTime * speed));

    public int speed;
    public bool xAxis;
    public bool yAxis;
    public bool zAxis;
}
