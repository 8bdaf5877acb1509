namespace Map.Objects
{
    /// <summary>
    /// How a march moves relative to the player's city: towards it, away from it, or elsewhere.
    /// </summary>
    public enum MarchMoveType
    {
        Move,
        MoveFromSelf,
        MoveToSelf
    }
}
