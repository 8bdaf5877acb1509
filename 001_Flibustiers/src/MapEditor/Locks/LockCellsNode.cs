/*
 * Source node that lists the coordinates of every set bit in the lock-cells controller's data from
 * the running map view.
 */
using Map.Objects;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using XNode;

namespace MapEditor.Locks
{
	public class LockCellsNode : MapEditorNode
	{
		[Output] public Point[] Output;

		protected override void Init()
		{
			// Execute skips this node; it runs only when a downstream node pulls its output.
			CanExecute = false;
		}

		protected override object GetPortValue(NodePort port)
		{
			if (EditorStartBehaviour)
			{
				var area = EditorStartBehaviour.Kingdom.Context.Manager.View.ViewContext.Get<Map.View.Controllers.MapGridLockCellsController>().Data;
				var list = new List<Point>();
				// The scan goes column by column, with x as the outer loop.
				for (int i = 0; i < area.Width; i++)
				{
					for (int j = 0; j < area.Height; j++)
					{
						if (area[i, j])
							list.Add(new Point(i, j));
					}
				}
				return list.ToArray();
			}
			return null;
		}
	}
}
