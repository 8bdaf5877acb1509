using Map.Objects;

namespace Map.Utils
{
    /// <summary>
    /// One format of the map background's saved cells. FromBytes gives null for data of another
    /// format, and the reader then tries the Fallback (an older format).
    /// </summary>
    public interface IMapBackgroundCellSerializer
    {
        IMapBackgroundCellSerializer Fallback { get; }
        MapBackgroundCell[,] FromBytes(byte[] bytes);
        byte[] ToBytes(MapBackgroundCell[,] cells);
    }
}
