namespace Flibustiers.Client.System.Scripts
{
    /// <summary>
    /// Holds what the native plug-ins last reported, such as whether the on-screen keyboard is
    /// up. One instance serves the whole game; Reset forgets everything on a game restart.
    /// </summary>
    public class PluginMsgHandler
    {
        private static PluginMsgHandler _instance;

        public static bool KeyboardIsVisible { get; private set; }

        public static PluginMsgHandler getInst()
        {
            return _instance ?? (_instance = new PluginMsgHandler());
        }

        public void Reset()
        {
            KeyboardIsVisible = false;
        }
    }
}
