namespace Map.Objects
{
    /// <summary>
    /// Whose a map cell's object is, as the player sees it.
    /// </summary>
    public enum CellOwnerType
    {
        None,
        Self,
        Alliance,
        Enemy
    }
}
