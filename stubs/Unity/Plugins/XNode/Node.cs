// Stands in for xNode (XNode): a node of a graph with ports made from its [Input]/[Output] fields.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace XNode
{
    [Serializable]
    public abstract class Node : ScriptableObject
    {
        // The graph holding this node (XNode.NodeGraph, which the game's own code defines).
        public ScriptableObject graph;

        private List<NodePort> _ports;
        private Node _portsNode;

        protected Node()
        {
            // Init runs from the constructor here, while xNode calls it from OnEnable.
            Init();
        }

        public IEnumerable<NodePort> Ports
        {
            get
            {
                // A copy made by Instantiate gets ports of its own.
                if (_ports == null || _portsNode != this)
                {
                    _ports = new List<NodePort>();
                    _portsNode = this;
                    foreach (FieldInfo field in GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    {
                        if (field.IsDefined(typeof(InputAttribute), true))
                            _ports.Add(new NodePort(field.Name, field.FieldType, true, this));
                        else if (field.IsDefined(typeof(OutputAttribute), true))
                            _ports.Add(new NodePort(field.Name, field.FieldType, false, this));
                    }
                }
                return _ports;
            }
        }

        public IEnumerable<NodePort> Inputs
        {
            get { return Ports.Where(p => p.IsInput); }
        }

        public IEnumerable<NodePort> Outputs
        {
            get { return Ports.Where(p => !p.IsInput); }
        }

        protected virtual void Init()
        {
        }

        public virtual object GetValue(NodePort port)
        {
            // Returns null without a word, while xNode also logs a warning that GetValue isn't
            // overridden.
            return null;
        }

        public virtual void OnCreateConnection(NodePort from, NodePort to)
        {
        }

        /// <summary>
        /// connectionType is ignored and a null fieldName stays null, while xNode makes up a port
        /// name of its own.
        /// </summary>
        public NodePort AddInstanceInput(Type type, ConnectionType connectionType = ConnectionType.Multiple, string fieldName = null)
        {
            Ports.ToList();
            var port = new NodePort(fieldName, type, true, this);
            _ports.Add(port);
            return port;
        }

        public void ClearConnections()
        {
            foreach (NodePort port in Ports)
                port.ClearConnections();
        }

        public T GetInputValue<T>(string fieldName, T fallback = default(T))
        {
            NodePort port = Ports.FirstOrDefault(p => p.IsInput && p.fieldName == fieldName);
            object[] values = port != null ? port.GetInputValues() : new object[0];
            return values.Length > 0 && values[0] is T ? (T)values[0] : fallback;
        }

        public T[] GetInputValues<T>(string fieldName, params T[] fallback)
        {
            NodePort port = Ports.FirstOrDefault(p => p.IsInput && p.fieldName == fieldName);
            object[] values = port != null ? port.GetInputValues() : new object[0];
            return values.Length > 0 ? values.OfType<T>().ToArray() : fallback;
        }
    }
}
