/*
 * Supplies five inspector-editable colours as output ports, each returned by matching the
 * requested port's field name.
 */
using Map;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using XNode;

namespace MapEditor.Utils
{
	public class ColorsNode : MapEditorNode
	{
		[Output] public Color Ground = Color.green;
		[Output] public Color GroundEdge = Color.yellow;
		[Output] public Color GroundFade = Color.cyan;
		[Output] public Color Water = Color.blue;
		[Output] public Color WaterEdge = Color.red;
		
		protected override void Init()
		{
			CanExecute = false;
		}
		
		protected override object GetPortValue(NodePort port)
		{
			switch (port.fieldName)
			{
				case "Ground": return Ground;
				case "GroundEdge": return GroundEdge;
				case "GroundFade": return GroundFade;
				case "Water": return Water;
				case "WaterEdge": return WaterEdge;
				// A port name not listed here yields black rather than null, so a Color value is
				// always returned.
				default: return Color.black;
			}
		}
	}
}
