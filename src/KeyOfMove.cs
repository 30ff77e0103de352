/*
 * Spins slowly until picked up by the player. After the weapon swap delay, it shows every renderer
 * of the move weapon and allows the moon and atmosphere to detach. It also raises saved progress
 * to at least 3 and types instruction 4 if progress is still below 4.
 */
using System;
using System.Collections;
using UnityEngine;
using Random = UnityEngine.Random;


[System.Serializable]
public class KeyOfMove : MonoBehaviour
{
	public Transform keyOfMoveWeapon;
	public AudioSource pickupaudio;
	public MoonDetachMove detatchMoon;
	public MoonDetachMove detatchAtmosphere;
	public WeaponSwapAnimation weaponSwap;
	public Collider playerCollider;
	private bool pickup;

	public virtual void  OnTriggerEnter( Collider  other  )
	{
		if (other == playerCollider)
		{
			// The pickup guard keeps the sound and activation one-time; the audio source is
			// optional.
			if (!pickup && pickupaudio)
			{
				pickupaudio.pitch = Random.Range( 1.0F, 1.1F );
				pickupaudio.Play();
			}
			StartCoroutine_Auto( ActivateMove() );
		}
	}

	public virtual IEnumerator ActivateMove()
	{
		if (!pickup)
		{
			// Set before the wait, so triggers arriving during the swap delay do nothing.
			pickup = true;
			yield return new WaitForSeconds( weaponSwap.swapDuration );
			Renderer[] weaponRend = keyOfMoveWeapon.GetComponentsInChildren<Renderer>();
			for (int index = 0; index < weaponRend.Length; ++index)
			{
				weaponRend[index].enabled = true;
			}
			detatchMoon.detatchActive = true;
			detatchAtmosphere.detatchActive = true;
			if (PlayerPrefs.GetInt( "SIDEA", 0 ) < 3)
			{
				PlayerPrefs.SetInt( "SIDEA", 3 );
			}
			// This is true only when progress was 3 or less, so players further along are not
			// shown this hint again.
			if (PlayerPrefs.GetInt( "SIDEA", 0 ) < 4)
			{
				StartCoroutine_Auto( Instructions.TypeText( 4 ) );
			}
		}
	}

	public virtual void  Update()
	{
		if (!pickup)
		{
			// 20 degrees per second about local z, stopping at pickup.
			transform.Rotate( Vector3.forward * Time.deltaTime * 20 );
		}
	}
	public virtual void  Main()
	{
	}
}
