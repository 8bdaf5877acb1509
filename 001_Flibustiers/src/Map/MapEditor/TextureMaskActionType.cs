namespace Map.MapEditor
{
    /// <summary>
    /// What a texture-mask action does to the cells the mask selects; None only collects them.
    /// </summary>
    public enum TextureMaskActionType
    {
        None,
        Clear,
        Lock,
        UnLock,
        Fill,
        Remove
    }
}
