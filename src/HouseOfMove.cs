/*
 * Opens the house once, on the first collision. It plays a sound and shows the key, plays
 * "movePalace open" on this object and on actualHouse where an Animation exists, and gives the
 * open material to one of the two hierarchies.
 */
using System;
using UnityEngine;


[System.Serializable]
public class HouseOfMove : MonoBehaviour
{
	public Transform actualHouse;
	public bool houseActivated;
	public Material open;
	public GameObject key;
	public EclipseManager eclipseManager;
	public AudioSource audio1;
	public bool isOnMoon = true;

	public virtual void  OnCollisionEnter()
	{
		// The sound plays only before activation; ActivateHouse's own guard makes later collisions
		// do nothing.
		if (!houseActivated)
		{
			audio1.Play();
		}
		ActivateHouse();
	}

	public virtual void  ActivateHouse()
	{
		if (!houseActivated)
		{
			houseActivated = true;
			key.SetActive( true );
			if (GetComponentInChildren<Animation>())
			{
				GetComponentInChildren<Animation>().Play( "movePalace open" );
			}
			if (actualHouse.GetComponentInChildren<Animation>())
			{
				actualHouse.GetComponentInChildren<Animation>().Play( "movePalace open" );
			}
			// isOnMoon selects whose renderers get the open material; the other hierarchy keeps
			// its materials.
			if (isOnMoon)
			{
				Renderer[] rend = GetComponentsInChildren<Renderer>();
				for (int index = 0; index < rend.Length; ++index)
				{
					rend[index].material = open;
				}
			}
			else
			{
				Renderer[] rend1 = actualHouse.GetComponentsInChildren<Renderer>();
				for (int index = 0; index < rend1.Length; ++index)
				{
					rend1[index].material = open;
				}
			}
		}
	}

	public virtual void  Main()
	{
	}
}
