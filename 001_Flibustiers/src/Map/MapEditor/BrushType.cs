namespace Map.MapEditor
{
    /// <summary>
    /// Kind of a brush suite, set in the inspector; no code reads it.
    /// </summary>
    public enum BrushType
    {
    }
}
