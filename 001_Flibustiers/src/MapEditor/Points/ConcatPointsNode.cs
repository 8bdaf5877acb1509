/*
 * Merges two point arrays without duplicates by loading Source into a HashSet and adding every
 * Concat point. The result follows the set's order, not the inputs' order.
 */
using System.Collections.Generic;
using System.Linq;
using MapEditor;
using BelneVo.Flibustiers.Common.Api;
using XNode;

namespace MapEditor.Points
{
	public class ConcatPointsNode : MapEditorNode
	{
		[Input(connectionType = ConnectionType.Override)] public Point[] Source;
		[Input(connectionType = ConnectionType.Override)] public Point[] Concat;
		[Output] public Point[] Result;
		
		protected override object GetPortValue(NodePort port)
		{
			var source = GetInputValue("Source", Source);
			var concat = GetInputValue("Concat", Concat);

			// Example: Source [a, b, b] and Concat [b, c] give {a, b, c}. If Source is missing,
			// the Result field is returned even when Concat is connected.
			if (source != null && concat != null)
			{
				var hashSet = new HashSet<Point>(source);
				foreach (var point in concat)
				{
					hashSet.Add(point);
				}

				return hashSet.ToArray();
			}
			
			if (source != null)
			{
				return source;
			}

			return Result;
		}
	}
}
