/*
 * Every frequency seconds, spawns a trail-drawing object guidesHeight above the planet, parented
 * under a pivot at the planet's centre. A coroutine then turns the pivot from identity toward
 * target's local rotation over guidesDuration, so the trail sweeps an arc, and finally destroys
 * the pivot.
 */
using System;
using System.Collections;
using UnityEngine;


[System.Serializable]
public class Guides : MonoBehaviour
{
	public float frequency = 2.0f;
	private float t;
	public Transform target;
	public float trailsLength = 1.0f;
	public float guidesDuration = 1.0f;
	public float guidesHeight = 12.0f;
	public int guidesID;
	public Transform planet;
	public float width = 0.1f;

	public virtual void  Update()
	{
		t += Time.deltaTime;
		if (t > frequency)
		{
			guidesID++;
			SpawnGuide( guidesID );
			// Resetting to 0 drops the overshoot past frequency, so spawns drift slightly later
			// than an exact interval.
			t = 0;
		}
	}

	public virtual void  SpawnGuide( int  ID  )
	{
		GameObject guide = new GameObject();
		GameObject pivot = new GameObject();
		guide.name = "GUIDE" + ID;
		pivot.name = "GUIDE_PIVOT" + ID;
		// Rotating the pivot swings the child guide around the planet centre at a fixed distance.
		guide.transform.parent = pivot.transform;
		pivot.transform.parent = planet;
		pivot.transform.position = planet.position;
		pivot.transform.rotation = Quaternion.identity;
		// The offset is along world y, not the planet's local up.
		guide.transform.position = planet.position + new Vector3( 0, guidesHeight, 0 );
		guide.transform.rotation = Quaternion.identity;
		guide.AddComponent<TrailRenderer>();
		TrailRenderer _guideRenderer = guide.GetComponent<TrailRenderer>();
		_guideRenderer.endWidth = width;
		_guideRenderer.startWidth = width;
		_guideRenderer.time = trailsLength;
		StartCoroutine_Auto( LaunchGuide( pivot.transform ) );
	}

	public virtual IEnumerator LaunchGuide( Transform  guideP  )
	{
		float duration = guidesDuration;
		while (duration > 0)
		{
			duration -= Time.deltaTime;
			// The fraction grows from near 0 to 1. With guidesDuration 1 and 0.25 s elapsed,
			// duration is 0.75 and t is 0.25. Slerp clamps the last step's slightly larger value.
			guideP.localRotation = Quaternion.Slerp(
					Quaternion.identity,
					target.localRotation,
					( guidesDuration - duration ) / guidesDuration );
			Debug.Log( guideP.name + " - " + guideP.rotation );
			yield return null;
		}
		// Destroying the pivot also removes its child guide and trail.
		UnityEngine.Object.Destroy( guideP.gameObject );
	}

	public virtual void  Main()
	{
	}
}
