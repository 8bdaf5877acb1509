// Stands in for xNode (XNode): marks a node field as an input port.
using System;

namespace XNode
{
    [AttributeUsage(AttributeTargets.Field)]
    public class InputAttribute : Attribute
    {
        public ShowBackingValue backingValue;
        public ConnectionType connectionType;

        public InputAttribute(ShowBackingValue backingValue = ShowBackingValue.Unconnected, ConnectionType connectionType = ConnectionType.Multiple)
        {
            this.backingValue = backingValue;
            this.connectionType = connectionType;
        }
    }
}
