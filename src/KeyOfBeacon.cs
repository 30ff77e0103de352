/*
 * Player-touch pickup. After the weapon swap delay, it sets the beacon type, shows the beacon
 * weapon and enables shooting. It also raises saved progress to at least 2 and types instruction 3
 * if progress is still below 3.
 */
using System;
using System.Collections;
using UnityEngine;
using Random = UnityEngine.Random;


[System.Serializable]
public class KeyOfBeacon : MonoBehaviour
{
	public ShootBeacon shoot;
	public Transform keyOfBeconWeapon;
	public AudioSource pickupaudio;
	public WeaponSwapAnimation weaponSwap;
	public BeaconType beaconType = BeaconType.Normal;
	public Collider playerCollider;
	private bool pickup;

	public virtual void  OnTriggerEnter( Collider  other  )
	{
		if (other == playerCollider)
		{
			// pickup makes the sound and the activation one-time; later triggers start coroutines
			// that end at once.
			if (!pickup && pickupaudio)
			{
				pickupaudio.pitch = Random.Range( 1.0F, 1.1F );
				pickupaudio.Play();
			}
			StartCoroutine_Auto( ActivateBeacon() );
		}
	}

	public virtual IEnumerator ActivateBeacon()
	{
		if (!pickup)
		{
			// The flag is set before the wait, so triggers during the delay cannot start a second
			// activation.
			pickup = true;
			yield return new WaitForSeconds( weaponSwap.swapDuration );
			shoot.SetBeaconType( beaconType );
			keyOfBeconWeapon.gameObject.SetActive( true );
			keyOfBeconWeapon.gameObject.renderer.enabled = true;
			shoot.shootingActive = true;
			if (PlayerPrefs.GetInt( "SIDEA", 0 ) < 2)
			{
				PlayerPrefs.SetInt( "SIDEA", 2 );
			}
			// After the raise the value is at least 2, so this shows only when progress is exactly
			// 2.
			if (PlayerPrefs.GetInt( "SIDEA", 0 ) < 3)
			{
				StartCoroutine_Auto( Instructions.TypeText( 3 ) );
			}
		}
	}
	public virtual void  Main()
	{
	}
}
