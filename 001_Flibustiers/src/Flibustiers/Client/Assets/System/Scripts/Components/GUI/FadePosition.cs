namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
    /// <summary>
    /// The values FadeControl.FadePosition() gives: 0 while the panel is shown, 1 once it has slid
    /// out towards its border (the timers panel hides to the left).
    /// </summary>
    public static class FadePosition
    {
        public const int Left = 1;
    }
}
