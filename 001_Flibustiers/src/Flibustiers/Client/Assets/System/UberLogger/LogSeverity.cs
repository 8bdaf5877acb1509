namespace Flibustiers.Client.Assets.System.UberLogger
{
    /// <summary>
    /// Represents the kind of messages a module can send to a Logger
    /// </summary>
    public enum LogSeverity
    {
        Message,
        Warning,
        Error
    }
}
