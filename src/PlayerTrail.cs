/*
 * Faces the player and moves a tenth of the remaining gap toward it each frame.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerTrail : MonoBehaviour
{
	public Transform player;
	
	public virtual void  Update ()
	{
		transform.LookAt (player);
		transform.position = Vector3.Lerp(transform.position ,  player.position , 0.1f );
	}
}
