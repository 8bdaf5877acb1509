// Stands in for xNode (XNode): marks a node field as an output port.
using System;

namespace XNode
{
    [AttributeUsage(AttributeTargets.Field)]
    public class OutputAttribute : Attribute
    {
        public ShowBackingValue backingValue;
        public ConnectionType connectionType;

        public OutputAttribute(ShowBackingValue backingValue = ShowBackingValue.Never, ConnectionType connectionType = ConnectionType.Multiple)
        {
            this.backingValue = backingValue;
            this.connectionType = connectionType;
        }
    }
}
