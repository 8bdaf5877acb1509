/*
 * Passes through a percentage of the Source points, optionally shuffling them first so the kept
 * subset is random rather than the leading entries.
 */
using System;
using System.Linq;
using MapEditor;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using XNode;

namespace MapEditor.Points
{
	public class PointsFilterNode : MapEditorNode
	{
		[Input(connectionType = ConnectionType.Override)] public Point[] Source;
		[Output] public Point[] Output;

		[Range(0, 100)] public float Percent;
		public bool Randomize = true;
		
		protected override object GetPortValue(NodePort port)
		{
			var source = GetInputValue("Source", Source);
			if (source != default)
			{
				// OrderBy draws one random key per point, which yields a shuffled copy. With
				// Randomize off, the original array and its order are used.
				var randomized = Randomize ? source.OrderBy(item => UnityEngine.Random.value).ToArray() : source;
				// The count is truncated: 7 points at 50% is 3.5, so 3 are kept. 0% gives an empty
				// array and 100% gives every point.
				var query = randomized.Take((int) (randomized.Length * (Percent / 100f)));
				return query.ToArray();
			}
			
			return null;
		}
	}
}
