/*
 * Graph step that runs its upstream chain through Prev, then tells the editor brush to save the
 * locks.
 */
using Map.Objects;
using UnityEngine;
using XNode;

namespace MapEditor.Locks
{
	public class SaveLockNode : MapEditorNode
	{
		[Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)] public AnyType Prev;

		protected override object GetPortValue(NodePort port)
		{
			var prev = GetInputValues<object>(nameof(Prev));

			EditorStartBehaviour.Brush.SaveLocks();

			return null;
		}
	}
}
