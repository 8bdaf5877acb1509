/*
 * Adds a membership test for march move types: true when the value is one of the listed ones.
 */
using BelneVo.Flibustiers.Common.Api;

namespace Map.Objects
{
    public static class MarchMoveTypeEx
    {
        public static bool Any(this MarchMoveType type, params MarchMoveType[] types)
        {
            return System.Array.IndexOf(types, type) != -1;
        }
    }
}
