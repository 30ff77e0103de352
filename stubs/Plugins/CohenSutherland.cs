// Small working replacement of the community script CohenSutherland: clips a line segment to a rectangle.
using System.Collections.Generic;
using UnityEngine;

/// <summary>The clip rectangle.</summary>
public class Extents
{
	public readonly float xMin, xMax, yMin, yMax;

	public Extents (float xMin, float xMax, float yMin, float yMax)
	{
		this.xMin = xMin;
		this.xMax = xMax;
		this.yMin = yMin;
		this.yMax = yMax;
	}
}

public static class CohenSutherland
{
	private const int Inside = 0, Left = 1, Right = 2, Bottom = 4, Top = 8;

	/// <summary>
	/// The part of the segment p0-p1 inside the extents, as {clipped p0, clipped p1}, or null when
	/// none of it is inside. Only x and y count (a Vector3 passed in loses its z).
	/// </summary>
	public static List<Vector2> CohenSutherlandLineClip (Extents extents, Vector2 p0, Vector2 p1)
	{
		float x0 = p0.x, y0 = p0.y, x1 = p1.x, y1 = p1.y;
		int code0 = OutCode(extents, x0, y0);
		int code1 = OutCode(extents, x1, y1);
		while (true)
		{
			if ((code0 | code1) == Inside)
				return new List<Vector2> { new Vector2(x0, y0), new Vector2(x1, y1) };
			// Both ends beyond the same edge: nothing is inside.
			if ((code0 & code1) != 0)
				return null;
			// Moves an end that is outside onto the edge it is beyond; its side of that edge
			// differs from the other end's, so the divisor is not zero.
			int outside = code0 != Inside ? code0 : code1;
			float x, y;
			if ((outside & Top) != 0)
			{
				x = x0 + (x1 - x0) * (extents.yMax - y0) / (y1 - y0);
				y = extents.yMax;
			}
			else if ((outside & Bottom) != 0)
			{
				x = x0 + (x1 - x0) * (extents.yMin - y0) / (y1 - y0);
				y = extents.yMin;
			}
			else if ((outside & Right) != 0)
			{
				y = y0 + (y1 - y0) * (extents.xMax - x0) / (x1 - x0);
				x = extents.xMax;
			}
			else
			{
				y = y0 + (y1 - y0) * (extents.xMin - x0) / (x1 - x0);
				x = extents.xMin;
			}
			if (outside == code0)
			{
				x0 = x;
				y0 = y;
				code0 = OutCode(extents, x0, y0);
			}
			else
			{
				x1 = x;
				y1 = y;
				code1 = OutCode(extents, x1, y1);
			}
		}
	}

	private static int OutCode (Extents extents, float x, float y)
	{
		int code = Inside;
		if (x < extents.xMin)
			code |= Left;
		else if (x > extents.xMax)
			code |= Right;
		if (y < extents.yMin)
			code |= Bottom;
		else if (y > extents.yMax)
			code |= Top;
		return code;
	}
}
