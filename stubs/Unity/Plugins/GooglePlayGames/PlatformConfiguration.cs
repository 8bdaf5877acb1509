// Stands in for Google Play Games plugin for Unity (GooglePlayGames.Native.PInvoke): named by the game's own client interface only.
namespace GooglePlayGames.Native.PInvoke
{
    public class PlatformConfiguration
    {
    }
}
