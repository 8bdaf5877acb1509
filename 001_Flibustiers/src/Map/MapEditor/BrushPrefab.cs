/*
 * A serializable brush entry holding a prefab path and its point offsets.
 */
using System;
using UnityEngine;

namespace Map.MapEditor
{
    [Serializable]
    public class BrushPrefab
    {
        public string Path;
        public Point[] Offsets;
    }
}
