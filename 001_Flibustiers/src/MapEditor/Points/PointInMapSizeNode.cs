/*
 * Keeps only the Source points that the MapSize's Contains reports as inside, deduplicating them
 * through a HashSet.
 */
using System.Collections.Generic;
using System.Linq;
using Map.Utils;
using MapEditor;
using BelneVo.Flibustiers.Common.Api;
using XNode;

namespace MapEditor.Points
{
	public class PointInMapSizeNode : MapEditorNode
	{
		[Input(connectionType = ConnectionType.Override)] public Point[] Source;
		[Input(connectionType = ConnectionType.Override)] public MapSize Size;
		[Output] public Point[] Ouput;

		protected override void Init()
		{
			CanExecute = false;
		}
		
		protected override object GetPortValue(NodePort port)
		{
			var source = GetInputValue("Source", Source);
			var mapSize = GetInputValue("Size", Size);
			// Only Source decides whether filtering happens. The Size port falls back to the Size
			// field when unconnected, and a missing Source returns the Ouput field.
			if (source != null)
			{
				var hashSet = new HashSet<Point>();
				foreach (var point in source)
				{
					if (mapSize.Contains(point))
					{
						hashSet.Add(point);
					}
				}
				return hashSet.ToArray();
			}

			return Ouput;
		}
	}
}
