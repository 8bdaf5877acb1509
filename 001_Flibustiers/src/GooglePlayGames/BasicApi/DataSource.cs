namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Represents the possible sources from where data can be read.
    /// </summary>
    public enum DataSource
    {
        /// <summary>
        /// Indicates that game data is first searched for in the local cache, and only if the desired game data
        /// is not found there, the data is then fetched from the network.
        /// </summary>
        ReadCacheOrNetwork = 0,

        /// <summary>
        /// Indicates that game data is strictly read from the network, skipping the local cache altogether.
        /// </summary>
        ReadNetworkOnly = 1,
    }
}
