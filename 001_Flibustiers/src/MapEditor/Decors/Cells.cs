/*
 * Graph source nodes that produce cell lists. One lists the distinct positions of decor
 * controllers in the running map view; the other lists every map coordinate.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using XNode;

namespace MapEditor.Decors
{
	public class DecorCellsNode : MapEditorNode
	{
		[Output] public Point[] Output;

		protected override object GetPortValue(NodePort port)
		{
			if (EditorStartBehaviour)
			{
				var list = EditorStartBehaviour.Kingdom.Context.Manager.View.ViewContext.Get<Map.View.Controllers.MapViewGridDecorController>().ToArray();
				// Distinct drops repeated positions when several controllers share a cell.
				return list.Select(c => c.Position).Distinct().ToArray();
			}
			return null;
		}
	}

	public class AllCellsNode : MapEditorNode
	{
		[Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)] public AnyType Prev;
		[Output(ShowBackingValue.Never, ConnectionType.Multiple)] public Point[] Next;

		protected override object GetPortValue(NodePort port)
		{
			// Reading Prev pulls any connected upstream nodes so they run before the cells are
			// listed.
			var prev = GetInputValues<object>(nameof(Prev));

			var provider = EditorStartBehaviour.Kingdom.Context.GameProvider;
			var size = provider.MapSize;

			var result = new List<Point>(size.Width * size.Height);

			// x is the outer loop, so a 2 by 2 map yields (0,0), (0,1), (1,0), (1,1).
			for (int i = 0; i < size.Width; i++)
			{
				for (int j = 0; j < size.Height; j++)
				{
					result.Add(new Point(i, j));
				}
			}

			return result.ToArray();
		}
	}
}
