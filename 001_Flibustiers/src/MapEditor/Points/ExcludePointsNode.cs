/*
 * Removes from Source every point listed in Exclude, going through a HashSet so that duplicates
 * within Source also collapse to one entry.
 */
using System.Collections.Generic;
using System.Linq;
using MapEditor;
using BelneVo.Flibustiers.Common.Api;
using XNode;

namespace MapEditor.Points
{
	public class ExcludePointsNode : MapEditorNode
	{
		[Input(connectionType = ConnectionType.Override)] public Point[] Source;
		[Input(connectionType = ConnectionType.Override)] public Point[] Exclude;
		[Output] public Point[] Result;
		
		protected override object GetPortValue(NodePort port)
		{
			var source = GetInputValue("Source", Source);
			var exclude = GetInputValue("Exclude", Exclude);
			// Example: Source [a, b, b, c] minus Exclude [b, d] gives {a, c}. The point d is
			// ignored because HashSet.Remove on an absent item just returns false. Without
			// Exclude, Source passes through unchanged, duplicates included.
			if (source != null && exclude != null)
			{
				var hashSet = new HashSet<Point>(source);
				foreach (var point in exclude)
				{
					hashSet.Remove(point);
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
