/*
 * Every frame, shows this object's GUIText only when the pillar is used, no eclipse is happening,
 * and target is no farther from the planet than mirror is.
 */
using System;
using UnityEngine;


[System.Serializable]
public class IsPillarNameVisible : MonoBehaviour
{
	public PillarActivation actual;
	public Transform target;
	public Transform mirror;
	public Transform planet;
	public EclipseManager eclipseManager;
	public virtual void  Update()
	{
		float dist1 = Vector3.Distance( mirror.position, planet.position );
		float dist2 = Vector3.Distance( target.position, planet.position );
		if (dist2 > dist1 || eclipseManager.isEclipseNow() || !actual.used)
		{
			guiText.enabled = false;
		}
		else
		{
			guiText.enabled = true;
		}
	}
	public virtual void  Main()
	{
	}
}
