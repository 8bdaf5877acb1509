// Stands in for Google Play Games plugin for Unity (GooglePlayGames): named by the game's own client interface only.
namespace GooglePlayGames
{
    public interface TokenClient
    {
    }
}
