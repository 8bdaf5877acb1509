// Stands in for Google Play Games plugin for Unity (GooglePlayGames.BasicApi.Multiplayer): named by the game's own delegate only.
namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class Invitation
    {
    }
}
