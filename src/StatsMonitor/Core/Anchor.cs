/*
 * Holds a position, min and max bounds, and a pivot as 2D vectors, each built from a pair of
 * floats.
 */
using UnityEngine;

namespace StatsMonitor.Core
{
	public class Anchor
	{
		public Vector2 position, min, max, pivot;

		public Anchor(float x, float y, float minX, float minY, float maxX, float maxY, float pivotX, float pivotY)
		{
			position = new Vector2(x, y);
			min = new Vector2(minX, minY);
			max = new Vector2(maxX, maxY);
			pivot = new Vector2(pivotX, pivotY);
		}
	}
}
