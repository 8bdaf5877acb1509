using System.Collections.Generic;

namespace Flibustiers.Client.System.Scripts.Analytics
{
    /// <summary>
    /// Sends the events to DevToDev. The vendor's SDK is not part of this build, so the events end here.
    /// </summary>
    public class DevToDevAnalyticsStrategy : NoSdkAnalyticsStrategy
    {
        /// <summary>Reports the tutorial step the player reached.</summary>
        public void Tutorial(int tutorialStepId)
        {
            LogEvent("Tutorial", new Dictionary<string, object> { { "stepId", tutorialStepId } });
        }
    }
}
