namespace Map.MapEditor
{
    /// <summary>
    /// How many of a cell's texture samples must match the colour for the cell to be taken: any,
    /// all of them, or at least a given share.
    /// </summary>
    public enum TextureMaskEqualsType
    {
        Any,
        Complete,
        Percent
    }
}
