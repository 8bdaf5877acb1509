using BelneVo.Flibustiers.Common.Api;

namespace Map.Objects
{
    /// <summary>
    /// One map cell's object as the server sent it, with its place on the grid.
    /// </summary>
    public class CellData
    {
        public Point Point;
        public KingdomCellObjectRpc Data;
    }
}
