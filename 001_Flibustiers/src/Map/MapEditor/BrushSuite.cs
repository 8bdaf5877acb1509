/*
 * A serializable named set of brush prefabs of one brush type, with null-tolerant size checks and
 * a lookup by exact prefab path.
 */
using System;
using System.Linq;

namespace Map.MapEditor
{
    [Serializable]
    public class BrushSuite
    {
        public string Name;
        public BrushType Type;
        public BrushPrefab[] Prefabs;
        public int Length => Prefabs != null ? Prefabs.Length : 0;
        public bool IsEmpty => Prefabs == null || Prefabs.Length == 0;

        public bool Contains(string cellPrefab)
        {
            // Gives false when Prefabs is null or empty; otherwise it compares paths with ordinal
            // string equality.
            return !IsEmpty && Prefabs.Any(prefab => prefab.Path == cellPrefab);
        }
    }
}
