/*
 * Decides whether two ports may be linked and disconnects them if not. The input's type must equal
 * or be a base of the output's type, and AnyType inputs accept anything.
 */
using System;
using XNode;

namespace MapEditor
{
	public class NodeConnectionUtils
	{
		public static bool CanConnect(NodePort from, NodePort to)
		{
			if (from.ValueType == to.ValueType)
			{
				return true;
			}
			else if (from.IsInput)
			{
				if (from.ValueType == typeof(AnyType)) return true;
		
				return to.ValueType.IsSubclassOf(from.ValueType);
			}
			else
			{
				if (to.ValueType == typeof(AnyType)) return true;
		
				return from.ValueType.IsSubclassOf(to.ValueType);
			}
		}

		public static void ValidateConnect(NodePort from, NodePort to)
		{
			if (!CanConnect(from, to))
			{
				to.Disconnect(from);
			}
		}
	}
}
