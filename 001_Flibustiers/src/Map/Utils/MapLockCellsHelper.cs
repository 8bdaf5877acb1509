/*
 * Editor-only save of a lock-cell bit area to map_lock_cells.bytes in streaming assets, using
 * MapBitAreaSerializer; calls are compiled out without UNITY_EDITOR.
 */
using System.Diagnostics;
using System.IO;
using Map.Objects;
using Map.Serializers;
using UnityEngine;

namespace Map.Utils
{
    public class MapLockCellsHelper
    {
        public static readonly string FileName = "map_lock_cells.bytes";

        [Conditional("UNITY_EDITOR")]
        public static void SaveToStreamingAssets(BitArea lockCells)
        {
            File.WriteAllBytes(Path.Combine(Application.streamingAssetsPath, FileName),
                MapBitAreaSerializer.ToBytes(lockCells.Width, lockCells.Height, lockCells.Array));
        }
    }
}
