// Stands in for Mobile Touch Camera (BitBenderGames): the touch input settings.
namespace BitBenderGames
{
    public static class TouchWrapper
    {
        public static bool Mouse2AsTouch0 { get; set; }
    }
}
