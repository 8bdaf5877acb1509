/*
 * Graph steps that lock or unlock cells through the editor brush. Each merges single points and
 * point collections from all connections into a duplicate-free set, applies it, and returns the
 * set for later nodes.
 */
using Map.Objects;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using XNode;

namespace MapEditor.Locks
{
	[Serializable]
	public class LockNode : MapEditorNode
	{
		[Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)] public Point[] Prev;

		[Output(ShowBackingValue.Never, ConnectionType.Multiple)] public Point[] Next;

		protected override object GetPortValue(NodePort port)
		{
			HashSet<Point> points = new HashSet<Point>();
			// The Prev field is passed as the fallback for an unconnected port.
			var values = GetInputValues<object>(nameof(Prev), Prev);
			foreach (var value in values)
			{
				if (value != null)
				{
					if (value is Point) points.Add((Point)value);
					else if (value is IEnumerable<Point>)
					{
						foreach (var p in (IEnumerable<Point>)value)
						{
							points.Add(p);
						}
					}
				}
			}
			// Passing true locks the cells; UnlockNode makes the same call with false.
			EditorStartBehaviour.Brush.LockCells(points.ToArray(), true);
			return points.ToArray();
		}
	}

	[Serializable]
	public class UnlockNode : MapEditorNode
	{
		[Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)] public Point[] Prev;

		[Output(ShowBackingValue.Never, ConnectionType.Multiple)] public Point[] Next;

		protected override object GetPortValue(NodePort port)
		{
			HashSet<Point> points = new HashSet<Point>();
			// No fallback is given here, so an unconnected port contributes no points.
			var values = GetInputValues<object>(nameof(Prev));
			foreach (var value in values)
			{
				if (value != null)
				{
					if (value is Point) points.Add((Point)value);
					else if (value is IEnumerable<Point>)
					{
						foreach (var p in (IEnumerable<Point>)value)
						{
							points.Add(p);
						}
					}
				}
			}
			EditorStartBehaviour.Brush.LockCells(points.ToArray(), false);
			return points.ToArray();
		}
	}
}
