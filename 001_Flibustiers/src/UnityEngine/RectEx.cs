/*
 * Clips a line segment to a rectangle and checks whether one rectangle fits inside another.
 * Clipping finds where the segment crosses each of the four edges, using a parametric
 * segment-intersection test. It then picks the clipped endpoints based on how many crossings it
 * found and which original endpoints lie inside.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine
{
	public static class RectEx
	{
		/// <summary>
		/// This list is reused by every call so that no new list is allocated each time. Its
		/// contents are only valid during a single Intersect call.
		/// </summary>
		private static readonly List<Vector2> _points = new List<Vector2>();

		/// <summary>
		/// Solves a1 + t·b = b1 + u·d and accepts a crossing only when both t and u are in [0,1].
		/// For example, the edge (0,0)→(0,10) and the segment (-5,5)→(5,5) give a cross product of
		/// -100 and t=u=0.5, so the crossing is at (0,5).
		/// </summary>
		private static bool Intersects(Vector2 a1, Vector2 a2, Vector2 b1, Vector2 b2, out Vector2 intersection)
		{
			intersection = Vector2.zero;

			var b = a2 - a1;
			var d = b2 - b1;
			var bDotDPerp = b.x * d.y - b.y * d.x;

			// A zero cross product means the segments are parallel or collinear, or one has zero
			// length. Dividing by it would fail, so no crossing is reported.
			if (bDotDPerp == 0)
			{
				return false;
			}

			var c = b1 - a1;
			var t = (c.x * d.y - c.y * d.x) / bDotDPerp;
			if (t < 0 || t > 1)
			{
				return false;
			}

			var u = (c.x * b.y - c.y * b.x) / bDotDPerp;
			if (u < 0 || u > 1)
			{
				return false;
			}

			intersection = a1 + t * b;

			return true;
		}

		public static bool Intersect(this Rect rect,
			Vector2 fromV2,
			Vector2 toV2,
			out Vector2 fromResult,
			out Vector2 toResult)
		{
			var fromContainsResult = rect.Contains(fromV2);
			var toContainsResult = rect.Contains(toV2);

			if (fromContainsResult && toContainsResult)
			{
				fromResult = fromV2;
				toResult = toV2;
				return true;
			}

			// The edges are tested in a fixed order: the left edge, the edge at rect.y, the right
			// edge, then the edge at rect.y + height. fromResult takes the crossing on the
			// earliest edge tested.
			_points.Clear();
			var points = _points;

			//left
			if (Intersects(new Vector2(rect.x, rect.y),
					new Vector2(rect.x, rect.y + rect.height),
					fromV2,
					toV2,
					out var intersection))
			{
				points.Add(intersection);
			}

			if (Intersects(new Vector2(rect.x, rect.y),
					new Vector2(rect.x + rect.width, rect.y),
					fromV2,
					toV2,
					out intersection))
			{
				points.Add(intersection);
			}

			if (Intersects(new Vector2(rect.x + rect.width, rect.y),
					new Vector2(rect.x + rect.width, rect.y + rect.height),
					fromV2,
					toV2,
					out intersection))
			{
				points.Add(intersection);
			}

			if (Intersects(new Vector2(rect.x, rect.y + rect.height),
					new Vector2(rect.x + rect.width, rect.y + rect.height),
					fromV2,
					toV2,
					out intersection))
			{
				points.Add(intersection);
			}

			// Two crossings mean the segment passes right through the rectangle. A segment through
			// a corner can hit two edges at the same point, so the count can also come out as 3 or
			// 4, which reaches the final false.
			if (points.Count == 2)
			{
				fromResult = points[0];
				toResult = points[1];
				return true;
			}

			// With one crossing, the endpoint that lies inside the rectangle is kept and the
			// crossing replaces the other endpoint.
			if (points.Count == 1)
			{
				if (fromContainsResult)
				{
					fromResult = fromV2;
					toResult = points[0];
					return true;
				}

				fromResult = points[0];
				toResult = toV2;
				return true;
			}

			// If no crossing was found and the two endpoints are not both inside, there is nothing
			// to draw, so both outputs are zero vectors.
			fromResult = new Vector2();
			toResult = new Vector2();
			return false;
		}
		
		/// <summary>
		/// Returns true only when rect lies entirely within other, with touching edges allowed. If
		/// any side of rect extends past other, it returns false.
		/// </summary>
		public static bool IsOutOfRect(this Rect rect, Rect other)
		{
			if (rect.yMin < other.yMin || rect.yMax > other.yMax || rect.xMin < other.xMin || rect.xMax > other.xMax)
			{
				return false;
			}

			return true;
		}
	}
}
