/*
 * Keeps only the Source points that lie inside a RectInt, deduplicated through a HashSet.
 */
using System.Collections.Generic;
using System.Linq;
using Map.Utils;
using MapEditor;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using XNode;

namespace MapEditor.Points
{
	public class PointInRectNode : MapEditorNode
	{
		[Input(connectionType = ConnectionType.Override)] public Point[] Source;
		[Input(connectionType = ConnectionType.Override)] public RectInt Rect;
		[Output] public Point[] Output;

		protected override void Init()
		{
			CanExecute = false;
		}
		
		protected override object GetPortValue(NodePort port)
		{
			var source = GetInputValue("Source", Source);
			var rect = GetInputValue("Rect", Rect);
			if (source != null)
			{
				var hashSet = new HashSet<Point>();
				foreach (var point in source)
				{
					// RectInt.Contains includes the min edges and excludes the max edges. For a
					// 10x10 rect at (0,0), the points (0,0) and (9,9) pass while (10,5) is
					// dropped.
					if (rect.Contains(new Vector2Int(point.x, point.y)))
					{
						hashSet.Add(point);
					}
				}
				return hashSet.ToArray();
			}

			return Output;
		}
	}
}
