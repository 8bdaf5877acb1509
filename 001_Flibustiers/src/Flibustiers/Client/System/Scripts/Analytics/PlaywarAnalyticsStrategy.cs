namespace Flibustiers.Client.System.Scripts.Analytics
{
    /// <summary>
    /// Sends the events to Playwar. The vendor's SDK is not part of this build, so the events end here.
    /// </summary>
    public class PlaywarAnalyticsStrategy : NoSdkAnalyticsStrategy
    {
    }
}
