// Stand-in for Futile (2D framework; drawing not rebuilt, scene graph kept): Futile's extension methods on
// UnityEngine.Rect used for collisions.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class FRectExtensions
{
	// Whether the two rects overlap (touching edges don't).
	public static bool CheckIntersect(this Rect a, Rect b)
	{
		return a.x < b.x + b.width && b.x < a.x + a.width && a.y < b.y + b.height && b.y < a.y + a.height;
	}

	// A copy moved by (offsetX, offsetY).
	public static Rect CloneAndOffset(this Rect rect, float offsetX, float offsetY)
	{
		return new Rect(rect.x + offsetX, rect.y + offsetY, rect.width, rect.height);
	}
}
