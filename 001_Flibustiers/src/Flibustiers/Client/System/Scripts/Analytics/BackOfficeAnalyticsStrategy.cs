namespace Flibustiers.Client.System.Scripts.Analytics
{
    /// <summary>
    /// Sends the events to the back office. The vendor's SDK is not part of this build, so the events end here.
    /// </summary>
    public class BackOfficeAnalyticsStrategy : NoSdkAnalyticsStrategy
    {
    }
}
