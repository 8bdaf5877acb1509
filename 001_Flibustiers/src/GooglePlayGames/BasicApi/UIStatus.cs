namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Defines what the first score shown is on the leaderboard
    /// </summary>
    public enum LeaderboardStart
    {
        TopScores = 1,
        PlayerCentered = 2,
    }

    /// <summary>
    /// selects the time period of the given leaderboard.
    /// </summary>
    public enum LeaderboardTimeSpan
    {
        Daily = 1,
        Weekly = 2,
        AllTime = 3
    }

}
