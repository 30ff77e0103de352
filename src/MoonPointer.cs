/*
 * Toggles the pointer renderer on and off with the "o" key.
 */
using System;
using UnityEngine;

[Serializable]
public class MoonPointer : MonoBehaviour
{
	public Renderer punta;
	
	public virtual void  Update ()
	{
		if(Input.GetKeyDown("o") )
			{
				punta.enabled = !punta.enabled;
			}
	}
}
