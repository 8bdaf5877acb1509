using Map.Objects;

namespace Map.MapEditor
{
    /// <summary>
    /// Receives the decor grid when the editor saves it.
    /// </summary>
    public interface IMapGridWriteData
    {
        void Write(DecorCell[] data, int width, int height);
    }
}
