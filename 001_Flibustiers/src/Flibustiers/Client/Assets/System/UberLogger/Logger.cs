namespace Flibustiers.Client.Assets.System.UberLogger
{
    /// <summary>
    /// The log's entry point. ForwardMessages says whether requests go on to Unity's own log;
    /// LogHandler turns it off, since it is itself the Unity log handler.
    /// </summary>
    public static class Logger
    {
        public static bool ForwardMessages { get; set; } = true;

        public static void Log(string channel, object source, LogSeverity severity, string format, params object[] args)
        {
            if (!ForwardMessages)
            {
                return;
            }
            var message = args == null || args.Length == 0 ? format : string.Format(format, args);
            switch (severity)
            {
                case LogSeverity.Error:
                    UnityEngine.Debug.LogError(message);
                    break;
                case LogSeverity.Warning:
                    UnityEngine.Debug.LogWarning(message);
                    break;
                default:
                    UnityEngine.Debug.Log(message);
                    break;
            }
        }
    }
}
