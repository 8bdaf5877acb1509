namespace Flibustiers.Client.Assets.System.UberLogger
{
    /// <summary>
    /// One log request as an ILogger receives it.
    /// </summary>
    public class LogInfo
    {
        public string Channel;
        public LogSeverity Severity;
        public string Message;
    }
}
