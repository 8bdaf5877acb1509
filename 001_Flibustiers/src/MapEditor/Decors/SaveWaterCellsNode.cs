/*
 * Graph step that takes a point list and marks each point lying inside the map in a bit area sized
 * to the map, then outputs the shared AnyType marker.
 */
using Map.Converters;
using Map.Objects;
using System;
using System.Linq;
using UnityEngine;
using Utils.Collections;
using XNode;

namespace MapEditor.Decors
{
	public class SaveWaterCellsNode : MapEditorNode
	{
		[Input(ShowBackingValue.Unconnected, ConnectionType.Override)] public Point[] Input;
		[Output(ShowBackingValue.Never, ConnectionType.Multiple)] public AnyType Next;

		protected override object GetPortValue(NodePort port)
		{
			// The Input field's own value is used when nothing is connected. A null result skips
			// the marking entirely.
			var input = GetInputValue("Input", Input);
			if (input != null)
			{
				var provider = EditorStartBehaviour.Kingdom.Context.GameProvider;
				var mapSize = provider.MapSize;
				var data = new BitArray(mapSize.Width * mapSize.Height);
				var area = new BitArea(mapSize.Width, mapSize.Height, data);

				foreach (var p in input)
				{
					// Contains filters out points beyond the map's width and height before
					// indexing.
					if (area.Contains(p)) area[p.x, p.y] = true;
				}
			}
			return AnyType.Default;
		}
	}
}
