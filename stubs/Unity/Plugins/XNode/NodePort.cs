// Stands in for xNode (XNode): one port of a node and the ports it is connected to.
using System;
using System.Collections.Generic;
using System.Linq;

namespace XNode
{
    [Serializable]
    public class NodePort
    {
        private readonly List<NodePort> _connections = new List<NodePort>();

        internal NodePort(string fieldName, Type valueType, bool isInput, Node node)
        {
            this.fieldName = fieldName;
            ValueType = valueType;
            IsInput = isInput;
            this.node = node;
        }

        public string fieldName { get; private set; }
        public Type ValueType { get; private set; }
        public bool IsInput { get; private set; }
        public Node node { get; private set; }

        public bool IsConnected
        {
            get { return _connections.Count > 0; }
        }

        public bool IsConnectedTo(NodePort port)
        {
            return _connections.Contains(port);
        }

        public void Disconnect(NodePort port)
        {
            _connections.Remove(port);
            port._connections.Remove(this);
        }

        internal void ClearConnections()
        {
            foreach (NodePort port in _connections.ToArray())
                Disconnect(port);
        }

        // The values of the output ports this input is connected to.
        public object[] GetInputValues()
        {
            return _connections.Select(p => p.node.GetValue(p)).ToArray();
        }

        // Points the connections from the nodes of one list to the nodes at the same places in another.
        public void Redirect(List<Node> oldNodes, List<Node> newNodes)
        {
            for (int i = 0; i < _connections.Count; i++)
            {
                int index = oldNodes.IndexOf(_connections[i].node);
                if (index < 0)
                    continue;
                string name = _connections[i].fieldName;
                NodePort target = newNodes[index].Ports.FirstOrDefault(p => p.fieldName == name);
                if (target != null)
                    _connections[i] = target;
            }
        }
    }
}
