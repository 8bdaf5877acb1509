/*
 * Reports the current map size, or its width or height, read from the kingdom context's game
 * provider each time a port is asked. The Size, Width and Height fields only declare the ports and
 * are never written here.
 */
using Map;
using Map.Utils;
using BelneVo.Flibustiers.Common.Api;
using XNode;

namespace MapEditor.Utils
{
	public class MapSizeNode : MapEditorNode
	{
		[Output] public MapSize Size;
		[Output] public int Width;
		[Output] public int Height;
		
		protected override void Init()
		{
			CanExecute = false;
		}
		
		protected override object GetPortValue(NodePort port)
		{
			if (port.fieldName == "Size")
			{
				return EditorStartBehaviour.Kingdom.Context.GameProvider.MapSize;
			}
			
			if (port.fieldName == "Width")
			{
				return EditorStartBehaviour.Kingdom.Context.GameProvider.MapSize.Width;
			}
			
			if (port.fieldName == "Height")
			{
				return EditorStartBehaviour.Kingdom.Context.GameProvider.MapSize.Height;
			}

			// Any other port name yields AnyType.Default.
			return AnyType.Default;
		}
	}
}
