using Map.Objects;

namespace Map.MapEditor
{
    /// <summary>
    /// Receives the background cells when the editor saves them.
    /// </summary>
    public interface IMapBackgroundWriteData
    {
        void Write(MapBackgroundCell[,] list);
    }
}
