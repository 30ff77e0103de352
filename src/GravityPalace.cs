/*
 * Raises and lowers this object along its local y axis according to how closely its direction from
 * the planet lines up with the moon's direction from the planet, and can move a companion
 * transform along with it. Start records the raised height and, for surface objects, sinks the
 * object and the companion by depth, so the lowered height is set. LateUpdate then picks a height
 * between the two every frame.
 */
using System;
using UnityEngine;


[System.Serializable]
public class GravityPalace : MonoBehaviour
{
	public Transform planet;
	public Transform moon;
	public Transform gravityPalaceMoon;
	public bool surfaceObject;
	public float depth;
	/// <summary>
	/// The lowered local y. buildingMaxY is the raised one; it is only assigned for surface objects
	/// and otherwise keeps its default of 0.
	/// </summary>
	private float buildingMinY;
	private float buildingMaxY;

	public virtual void  Start()
	{
		if (surfaceObject)
		{
			buildingMaxY = transform.localPosition.y;
			Vector3 position = transform.localPosition;
			position.y = transform.localPosition.y - depth;
			transform.localPosition = position;
		}
		buildingMinY = transform.localPosition.y;
		// The companion sinks by depth from its own y, but LateUpdate later sets it to the
		// building's absolute heights.
		if (gravityPalaceMoon && surfaceObject)
		{
			Vector3 moonPosition = gravityPalaceMoon.localPosition;
			moonPosition.y = gravityPalaceMoon.localPosition.y - depth;
			gravityPalaceMoon.localPosition = moonPosition;
		}
	}

	public virtual void  LateUpdate()
	{
		Vector3 direction = (moon.position - planet.position).normalized;
		Vector3 myDirection = (transform.position - planet.position).normalized;
		// Dot product of two unit vectors, so alignment is the cosine of the angle between them:
		// 0.8 is about 37 degrees and 0.6 about 53 degrees.
		float alignment = Vector3.Dot(myDirection, direction);
		float minAlignment = 0.6f;
		float maxAlignment = 0.8f;
		if (alignment > maxAlignment)
		{
			Vector3 position = transform.localPosition;
			position.y = buildingMaxY;
			transform.localPosition = position;
			if (gravityPalaceMoon)
			{
				Vector3 moonPosition = gravityPalaceMoon.localPosition;
				moonPosition.y = buildingMaxY;
				gravityPalaceMoon.localPosition = moonPosition;
			}
		}
		else if (alignment > minAlignment)
		{
			Vector3 position = transform.localPosition;
			// Linear blend between the two heights. With min 0, max 2 and alignment 0.7: 0 + 2 *
			// 0.1 / 0.2 = 1, halfway up.
			position.y = buildingMinY + (buildingMaxY - buildingMinY) * (alignment - minAlignment) / (maxAlignment - minAlignment);
			transform.localPosition = position;
			if (gravityPalaceMoon)
			{
				Vector3 moonPosition = gravityPalaceMoon.localPosition;
				// Copies the building's new y here; the other two branches use the stored heights
				// directly.
				moonPosition.y = transform.localPosition.y;
				gravityPalaceMoon.localPosition = moonPosition;
			}
		}
		else
		{
			Vector3 position = transform.localPosition;
			position.y = buildingMinY;
			transform.localPosition = position;
			if (gravityPalaceMoon)
			{
				Vector3 moonPosition = gravityPalaceMoon.localPosition;
				moonPosition.y = buildingMinY;
				gravityPalaceMoon.localPosition = moonPosition;
			}
		}
	}

	public virtual void  Main()
	{
	}
}
