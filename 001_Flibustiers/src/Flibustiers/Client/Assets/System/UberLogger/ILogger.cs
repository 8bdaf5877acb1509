namespace Flibustiers.Client.Assets.System.UberLogger
{
    /// <summary>
    /// Represents the interface between modules and a Logger:
    /// whatever logging mechanism/tool should implement that interface.
    /// </summary>
    public interface ILogger
    {
        /// <summary>
        /// Sends a log request to the Logger
        /// </summary>
        /// <param name="logInfo">Information about a log</param>
        void Log(LogInfo logInfo);
    }
}
