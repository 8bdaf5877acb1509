/*
 * Graph steps that edit decor through the editor brush. Each one pulls its Prev inputs first so
 * upstream steps run, then issues a single brush removal. It passes on a new marker or the
 * affected points so the chain can continue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Utils.Collections;
using XNode;

namespace MapEditor.Decors
{
    [Serializable]
    public class RemoveAllDecorNode : MapEditorNode
    {
        [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)] public AnyType Prev;
        [Output(ShowBackingValue.Never, ConnectionType.Multiple)] public AnyType Next;

        protected override object GetPortValue(NodePort port)
        {
            // Reading Prev runs the connected upstream nodes before the removal; the returned
            // values are not needed.
            var prev = GetInputValues<object>(nameof(Prev));
            EditorStartBehaviour.Brush.RemoveAll();
            return new AnyType();
        }
    }
    public class RemoveCrossDecorNode : MapEditorNode
    {
        [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)] public AnyType Prev;
        [Output(ShowBackingValue.Never, ConnectionType.Multiple)] public AnyType Next;

        protected override object GetPortValue(NodePort port)
        {
            var prev = GetInputValues<object>(nameof(Prev));
            // Only the cross-decor removal runs here; the upstream pull above still happens first.
            EditorStartBehaviour.Brush.RemoveCrossDecor();
            return new AnyType();
        }
    }
    public class RemoveDecorByLockCellsNode : MapEditorNode
    {
        [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)] public AnyType Prev;
        [Output(ShowBackingValue.Never, ConnectionType.Multiple)] public AnyType Next;

        protected override object GetPortValue(NodePort port)
        {
            var prev = GetInputValues<object>(nameof(Prev));
            EditorStartBehaviour.Brush.RemoveDecorByLockCells();
            return new AnyType();
        }
    }
    [Serializable]
    public class RemoveAllNode : MapEditorNode
    {
        [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)] public AnyType Prev;
        [Output(ShowBackingValue.Never, ConnectionType.Multiple)] public AnyType Next;

        protected override object GetPortValue(NodePort port)
        {
            var prev = GetInputValues<object>(nameof(Prev));
            // Makes the same brush call as RemoveAllDecorNode, under a separate node type.
            EditorStartBehaviour.Brush.RemoveAll();
            return new AnyType();
        }
    }

    [Serializable]
    public class RemoveFilledByPercentNode : MapEditorNode
    {
        [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)] public AnyType Prev;
        [Output(ShowBackingValue.Never, ConnectionType.Multiple)] public AnyType Next;

        /// <summary>
        /// This value is handed unchanged to Brush.RemoveFilled on each run.
        /// </summary>
        public float Percent;

        protected override object GetPortValue(NodePort port)
        {
            var prev = GetInputValues<object>(nameof(Prev));
            EditorStartBehaviour.Brush.RemoveFilled(Percent);
            return new AnyType();
        }
    }

	[Serializable]
	public class RemoveNode : MapEditorNode
	{
		/// <summary>
		/// Accepts any mix of single points and point collections from multiple connections.
		/// </summary>
		[Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)] public Point[] Prev;
		[Output(ShowBackingValue.Never, ConnectionType.Multiple)] public Point[] Next;

		protected override object GetPortValue(NodePort port)
		{
			var values = GetInputValues<object>(nameof(Prev));
			// The HashSet merges duplicates, so a cell fed by two connections is removed once.
			// Null values fail both type tests and are skipped.
			HashSet<Point> points = new HashSet<Point>();
			foreach (var value in values)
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
			// The merged points are also returned so downstream nodes can act on the same cells.
			EditorStartBehaviour.Brush.RemoveCells(points.ToArray());
			return points.ToArray();
		}
	}
}
