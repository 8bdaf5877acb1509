/*
 * Sequencing node whose input list grows as inputs are connected. Evaluating it pulls each input
 * in name order.
 */
using System;
using System.Linq;
using MapEditor;
using UnityEngine;
using XNode;

namespace MapEditor
{
	public class ExecuteNode : MapEditorNode
	{
		[Input(ShowBackingValue.Unconnected, ConnectionType.Override)] public AnyType In;
		[Output(ShowBackingValue.Never, ConnectionType.Multiple)] public AnyType Next;

		protected override object GetPortValue(NodePort port)
		{
			// Ordering is by length, then by string, so "In2" sorts before "In10".
			foreach (var i in Inputs.OrderBy(i => i.fieldName.Length).ThenBy(i => i.fieldName))
			{
				// Only the pull matters: each connected branch runs in turn, and the node itself
				// yields null.
				var value = i.GetInputValues();
			}
			return null;
		}

		public override void OnCreateConnection(NodePort from, NodePort to)
		{
			base.OnCreateConnection(from, to);
			if (from.IsConnectedTo(to))
			{
				// For example, with only In connected, Inputs.Count() is 1 and "In1" is added;
				// connecting that input then adds "In2".
				if (Inputs.All(i => i.IsConnected))
				{
					AddInstanceInput(typeof(AnyType), ConnectionType.Override, "In" + Inputs.Count());
				}
			}
		}
	}
}
