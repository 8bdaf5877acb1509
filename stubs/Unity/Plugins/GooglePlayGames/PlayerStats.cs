// Stands in for Google Play Games plugin for Unity (GooglePlayGames.BasicApi): named by the game's own client interface only.
namespace GooglePlayGames.BasicApi
{
    public class PlayerStats
    {
    }
}
