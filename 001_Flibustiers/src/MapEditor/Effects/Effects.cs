/*
 * Effect nodes for wind, tornado, snow and ray areas, plus nodes that output matching coordinate
 * converters and one that reloads the view's grid providers. Each area node pulls a point list,
 * marks points in a bit area sized by its converter, and passes the same points on unchanged.
 * Converter nodes are skipped by Execute and only answer when pulled.
 */
using Map.Converters;
using System;
using UnityEngine;
using XNode;

namespace MapEditor.Effects
{
	public class WindNode : MapEditorNode
	{
		[Input(ShowBackingValue.Unconnected, ConnectionType.Override)] public Point[] Points;

		[Output] public Point[] Next;

		protected override object GetPortValue(NodePort port)
		{
			// Only the Next port yields data; any other port name gives null.
			if (port.fieldName == nameof(Next))
			{
				// The Points field serves as the fallback when the input is unconnected.
				var points = GetInputValue("Points", Points);
				if (points != null)
				{
					var convert = new MapWindConverter();
					// The area is XCount columns by YCount rows, with one bit per cell.
					var data = new global::Utils.Collections.BitArray(convert.XCount * convert.YCount);
					var area = new Map.Objects.BitArea(convert.XCount, convert.YCount, data);
					foreach (var p in points)
					{
						// Points outside 0..XCount-1 and 0..YCount-1 are skipped so the area
						// indexer is never given a negative or too-large coordinate.
						if (p.x >= 0 && p.y >= 0 && p.x < convert.XCount && p.y < convert.YCount)
							area[p.x, p.y] = true;
					}
				}

				// The list is returned as received, null included, so it flows on to later nodes.
				return points;
			}
			return null;
		}
	}

	public class TornadoNode : MapEditorNode
	{
		[Input(ShowBackingValue.Unconnected, ConnectionType.Override)] public Point[] Points;

		[Output] public Point[] Next;

		protected override object GetPortValue(NodePort port)
		{
			if (port.fieldName == nameof(Next))
			{
				var points = GetInputValue("Points", Points);
				if (points != null)
				{
					var convert = new MapTornadoConverter();
					var data = new global::Utils.Collections.BitArray(convert.XCount * convert.YCount);
					var area = new Map.Objects.BitArea(convert.XCount, convert.YCount, data);
					foreach (var p in points)
					{
						if (p.x >= 0 && p.y >= 0 && p.x < convert.Width && p.y < convert.Height)
							area[p.x, p.y] = true;
					}
				}

				return points;
			}
			return null;
		}
	}

	public class SnowNode : MapEditorNode
	{
		[Input(ShowBackingValue.Unconnected, ConnectionType.Override)] public Point[] Points;

		[Output] public Point[] Next;

		protected override object GetPortValue(NodePort port)
		{
			if (port.fieldName == nameof(Next))
			{
				var points = GetInputValue("Points", Points);

				if (points != null)
				{
					var convert = new MapSnowConverter();
					var data = new global::Utils.Collections.BitArray(convert.XCount * convert.YCount);
					var area = new Map.Objects.BitArea(convert.XCount, convert.YCount, data);
					foreach (var p in points)
					{
						if (p.x >= 0 && p.y >= 0 && p.x < convert.XCount && p.y < convert.YCount)
							area[p.x, p.y] = true;
					}
				}

				return points;
			}
			return null;
		}
	}

	public class RayNode : MapEditorNode
	{
		[Input(ShowBackingValue.Unconnected, ConnectionType.Override)] public Point[] Points;

		[Output] public Point[] Next;

		protected override object GetPortValue(NodePort port)
		{
			if (port.fieldName == nameof(Next))
			{
				// Unlike the other area nodes, the pulled list is stored into the Points field,
				// with null rather than the field's old value as the fallback.
				Points = GetInputValue<Point[]>("Points", null);
				
				if (Points != null)
				{
					var convert = new MapRayConverter();
					var data = new global::Utils.Collections.BitArray(convert.XCount * convert.YCount);
					

					var area = new Map.Objects.BitArea(convert.XCount, convert.YCount, data);
					foreach (var p in Points)
					{
						if (p.x >= 0 && p.y >= 0 && p.x < convert.XCount && p.y < convert.YCount)
							area[p.x, p.y] = true;
					}
				}
				return Points;
			}
			return null;
		}
	}

	public class WindConverterNode : MapEditorNode
	{
		[Output] public AbstractWorldToPointConverter Converter = new MapWindConverter();

		protected override void Init()
		{
			// Execute skips this node; its converter is only read when a downstream node pulls it.
			CanExecute = false;
		}

		protected override object GetPortValue(NodePort port)
		{
			// The same field instance is returned on every pull.
			return Converter;
		}
	}

	public class TornadoConverterNode : MapEditorNode
	{
		[Output] public AbstractWorldToPointConverter Converter = new MapTornadoConverter();

		protected override void Init()
		{
			CanExecute = false;
		}

		protected override object GetPortValue(NodePort port)
		{
			return Converter;
		}
	}
	public class SnowConverterNode : MapEditorNode
	{
		[Output] public AbstractWorldToPointConverter Converter = new MapSnowConverter();

		protected override void Init()
		{
			CanExecute = false;
		}

		protected override object GetPortValue(NodePort port)
		{
			return Converter;
		}
	}

	public class RayConverterNode : MapEditorNode
	{
		[Output] public AbstractWorldToPointConverter Converter = new MapRayConverter();

		protected override void Init()
		{
			CanExecute = false;
		}

		protected override object GetPortValue(NodePort port)
		{
			return Converter;
		}
	}


	public class ReloadGridProvidersNode : MapEditorNode
	{
		[Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)] public AnyType Prev;

		protected override object GetPortValue(NodePort port)
		{
			return GetInputValues<object>(nameof(Prev));
		}

		/// <summary>
		/// Replaces the base Execute, which would call GetPortValue with a null port because this
		/// node has no outputs. Here upstream nodes run first, then the grid providers reload, and
		/// only in play mode with CanExecute set.
		/// </summary>
		public override void Execute()
		{
			if (Application.isPlaying && CanExecute)
			{
				var prev = GetInputValues<object>(nameof(Prev));

				EditorStartBehaviour.Kingdom.Context.Manager.View.ReloadGridProviders();
			}
		}
	}
}
