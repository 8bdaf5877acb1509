namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Defines what the collection will be when loading multiple leaderboards
    /// </summary>
    public enum LeaderboardCollection
    {
        Public = 1,
        Social = 2
    }
}
