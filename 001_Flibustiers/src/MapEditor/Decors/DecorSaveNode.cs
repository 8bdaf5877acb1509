/*
 * Graph step that first pulls its upstream chain through Prev, then asks the editor brush to save,
 * and passes on the shared AnyType marker.
 */
using Map.Converters;
using Map.Objects;
using UnityEngine;
using Utils.Collections;
using XNode;

namespace MapEditor.Decors
{
	public class DecorSaveNode : MapEditorNode
	{
		[Input(ShowBackingValue.Unconnected, ConnectionType.Override)] public AnyType Prev;
		[Output(ShowBackingValue.Never, ConnectionType.Multiple)] public AnyType Next;

		protected override object GetPortValue(NodePort port)
		{
			if (EditorStartBehaviour)
			{
				var prev = GetInputValues<object>(nameof(Prev));
				EditorStartBehaviour.Brush.Save();
			}
			return AnyType.Default;
		}
	}
}
