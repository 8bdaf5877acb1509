namespace Map.Objects
{
    /// <summary>
    /// Whose a march on the map is, as the player sees it.
    /// </summary>
    public enum MapMarchOwnerType
    {
        Self,
        Clan,
        ClanJoinAttack,
        Enemy
    }
}
