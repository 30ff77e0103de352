/*
 * Spins until picked up by the player. After the weapon swap delay, it shows the rotation weapon
 * and enables mirror rotation. It also raises saved progress to at least 1 and types instruction 2
 * while progress is below 2.
 */
using System;
using System.Collections;
using UnityEngine;
using Random = UnityEngine.Random;


[System.Serializable]
public class KeyOfRotation : MonoBehaviour
{
	public Transform player;
	public MoonRotation mirrorRotate;
	public Transform keyOfRotationWeapon;
	public AudioSource pickupaudio;
	public WeaponSwapAnimation weaponSwap;
	public Collider playerCollider;
	private bool pickup;

	public virtual void  OnTriggerEnter( Collider  other  )
	{
		if (other == playerCollider)
		{
			// Unlike the other keys, the audio source is used without a presence check.
			if (!pickup)
			{
				pickupaudio.pitch = Random.Range( 1.0F, 1.1F );
				pickupaudio.Play();
			}
			StartCoroutine_Auto( ActivateRotation() );
		}
	}

	public virtual IEnumerator ActivateRotation()
	{
		if (!pickup)
		{
			// Set before the wait, so repeated triggers during the delay return immediately.
			pickup = true;
			yield return new WaitForSeconds( weaponSwap.swapDuration );
			keyOfRotationWeapon.gameObject.renderer.enabled = true;
			mirrorRotate.enabled = true;
			if (PlayerPrefs.GetInt( "SIDEA", 0 ) < 1)
			{
				PlayerPrefs.SetInt( "SIDEA", 1 );
			}
			// This holds only when progress is exactly 1, which means this is the furthest step
			// reached.
			if (PlayerPrefs.GetInt( "SIDEA", 0 ) < 2)
			{
				StartCoroutine_Auto( Instructions.TypeText( 2 ) );
			}
		}
	}

	public virtual void  Update()
	{
		if (!pickup)
		{
			transform.Rotate( Vector3.forward * Time.deltaTime * 20 );
		}
	}
	public virtual void  Main()
	{
	}
}
