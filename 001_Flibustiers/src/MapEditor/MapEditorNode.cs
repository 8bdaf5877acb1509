/*
 * Base class for map editor graph nodes. In play mode each port read goes to the node's
 * GetPortValue, so nothing is cached and every pull reruns it. Execute drives a node by reading
 * its outputs.
 */
using System;
using System.Linq;
using UnityEngine;
using XNode;

namespace MapEditor
{
	[Serializable]
	public abstract class MapEditorNode : Node
	{
		protected abstract object GetPortValue(NodePort port);

		public Map.MapEditorStartBehaviour EditorStartBehaviour => Map.MapEditorStartBehaviour.Instance;

		public override void OnCreateConnection(NodePort from, NodePort to)
		{
			// Connections are checked by NodeConnectionUtils in place of the base handler.
			NodeConnectionUtils.ValidateConnect(from, to);
		}

		[HideInInspector] public bool CanExecute = true;

		public override object GetValue(NodePort port)
		{
			if (Application.isPlaying)
			{
				return GetPortValue(port);
			}
			return base.GetValue(port);
		}

		public virtual void Execute()
		{
			if (Application.isPlaying && CanExecute)
			{
				if (Outputs.Count() != 0)
				{
					foreach (var output in Outputs)
					{
						GetValue(output);
					}
				}
				else
				{
					// A node with no outputs runs through GetPortValue with a null port, so such
					// nodes cannot rely on the port argument.
					GetPortValue(null);
				}
			}
		}
	}
}
