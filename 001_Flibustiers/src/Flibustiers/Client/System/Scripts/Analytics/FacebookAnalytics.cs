using System.Collections.Generic;
using BelneVo.Flibustiers.Common.Api;
using Flibustiers.Client.Assets.Scripts.Services.Analytics;

namespace Flibustiers.Client.System.Scripts.Analytics
{
    /// <summary>
    /// Sends the events to Facebook's app events. The vendor's SDK is not part of this build, so the events end here.
    /// </summary>
    public class FacebookAnalytics : NoSdkAnalyticsStrategy
    {
        private readonly HashSet<DorberoEventKind> _sent = new HashSet<DorberoEventKind>();

        /// <summary>Logs the event the first time this kind comes, and never again.</summary>
        public void LogEventOneShot(DorberoEventKind eventKind)
        {
            if (_sent.Add(eventKind))
            {
                LogEvent(eventKind.ToString(), null);
            }
        }
    }
}
