using System.Collections.Generic;
using Flibustiers.Client.Assets.System.Core;

namespace Flibustiers.Client.System.Scripts.Analytics
{
    /// <summary>
    /// Tells the analytics who the player is, once the player's state has been loaded.
    /// </summary>
    public static class DorneroAnalytics
    {
        public static void LogUserInfo()
        {
            var info = Game.State.StartUserInfo;
            AnalyticsContext.LogEvent("UserInfo", new Dictionary<string, object>
            {
                { "userId", info.UserId.Id },
                { "userName", info.UserName },
            });
        }
    }
}
