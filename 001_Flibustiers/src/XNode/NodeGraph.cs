/*
 * Keeps the graph's nodes in one list and is the single place nodes enter or leave it. AddNode and
 * CopyNode create an instance, append it and set its graph back-reference; RemoveNode and Clear
 * drop nodes from the list and destroy them only in play mode. Copy builds a deep copy in two
 * passes: it clones the graph and each node, then asks every port to redirect its connections from
 * the old list to the new one. OnDestroy calls Clear so the nodes go away with the graph.
 */
using System.Collections.Generic;
using UnityEngine;

namespace XNode {
	/// <summary> Base class for node "graphs" </summary>
	[System.Serializable]
	public abstract class NodeGraph : ScriptableObject {
		/// <summary> All nodes in the graph. <para/>
		/// See: <see cref="AddNode{T}"/> </summary>
		[SerializeField] public List<Node> nodes = new List<Node>();

		protected NodeGraph() {
		}

		/// <summary> Adds a new node to the graph, guaranteeing it to be properly initialized in the process. </summary>
		public T AddNode<T>() where T : Node {
			return AddNode(typeof(T)) as T;
		}

		/// <summary> Adds a new node to the graph, guaranteeing it to be properly initialized in the process. </summary>
		public virtual Node AddNode(System.Type type) {
			// If the type does not derive from Node, the cast gives null, null is added to the
			// list, and setting graph then throws.
			Node node = ScriptableObject.CreateInstance(type) as Node;
			nodes.Add(node);
			node.graph = this;
			return node;
		}

		/// <summary> Creates a copy of the original node in the graph, guaranteeing it to be properly initialized in the process. </summary>
		public virtual Node CopyNode(Node original) {
			Node node = Instantiate(original);
			node.ClearConnections();
			nodes.Add(node);
			node.graph = this;
			return node;
		}

		/// <summary> Safely remove a node and all its connections. </summary>
		/// <param name="node"></param>
		public void RemoveNode(Node node) {
			node.ClearConnections();
			nodes.Remove(node);
			// In edit mode the node is only taken out of the list, not destroyed.
			if (Application.isPlaying) Destroy(node);
		}

		/// <summary> Remove all nodes and connections from the graph </summary>
		public void Clear() {
			if (Application.isPlaying) {
				for (int i = 0; i < nodes.Count; i++) {
					Destroy(nodes[i]);
				}
			}
			// The list is emptied in both modes, after any play-mode destruction.
			nodes.Clear();
		}

		/// <summary> Create a new deep copy of this graph </summary>
		public NodeGraph Copy() {
			// Instantiate a new nodegraph instance
			NodeGraph graph = Instantiate(this);
			// Instantiate all nodes inside the graph and assign them
			for (int i = 0; i < nodes.Count; i++) {
				// A null slot stays null in the copy, so both lists keep the same length and
				// order.
				if (nodes[i] == null) continue;
				Node node = Instantiate(nodes[i]);
				node.graph = graph;
				// The cloned graph's list still holds the original nodes, so each slot is replaced
				// by its fresh clone at the same index.
				graph.nodes[i] = node;
			}

			// Redirect all connections
			for (int i = 0; i < graph.nodes.Count; i++) {
				if (graph.nodes[i] == null) continue;
				foreach (NodePort port in graph.nodes[i].Ports) {
					// The two lists line up index for index, so a link to original node 2 can be
					// mapped to copied node 2.
					port.Redirect(nodes, graph.nodes);
				}
			}
			return graph;
		}

		private void OnDestroy() {
			// Remove all nodes prior to graph destruction
			Clear();
		}
	}
}
