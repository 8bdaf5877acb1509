// Stand-in for the Unity player: what the map editor's scene held (the object with MapEditorStartBehaviour and
// its graph asset: a LockNode whose cells are given, its Prev left unconnected, and a LockCellsNode) and the
// editor's "execute" on the graph's nodes once the map is built.
using System.Linq;
using UnityEngine;

namespace Player
{
    public static class MapEditorScene
    {
        public const string Name = "Scene_MapEditor";

        /// <summary>The cells the graph's LockNode locks ("x,y x,y ...").</summary>
        public static string LockCells { get; set; } = "100,201 101,201";

        public static void Build()
        {
            var graph = ScriptableObject.CreateInstance<global::MapEditor.MapEditorGraph>();
            var node = (global::MapEditor.Locks.LockNode)graph.AddNode(typeof(global::MapEditor.Locks.LockNode));
            graph.AddNode(typeof(global::MapEditor.Locks.LockCellsNode));
            node.Prev = LockCells.Split(' ', System.StringSplitOptions.RemoveEmptyEntries)
                .Select(cell => cell.Split(',')).Select(xy => new Point(int.Parse(xy[0]), int.Parse(xy[1]))).ToArray();

            var editor = Host.Root("MapEditor", false, "Map.MapEditorStartBehaviour");
            Host.Set(editor, "Map.MapEditorStartBehaviour", "_graph", graph);
            editor.SetActive(true);
        }

        /// <summary>
        /// Runs every node of the editor's graph, in the graph's order, then prints what its LockCellsNode reads: the
        /// cells locked on the editor's map.
        /// </summary>
        public static void Run()
        {
            var graph = Map.MapEditorStartBehaviour.Instance.Graph;
            foreach (var node in graph.nodes.OfType<global::MapEditor.MapEditorNode>())
            {
                node.Execute();
            }
            var locked = graph.nodes.OfType<global::MapEditor.Locks.LockCellsNode>().FirstOrDefault();
            var cells = locked?.GetValue(locked.Outputs.First()) as Point[];
            System.Console.WriteLine("[Player] map editor: locked cells " + (cells == null ? "none" : string.Join(" ", cells.Select(c => c.x + "," + c.y))));
        }
    }
}
