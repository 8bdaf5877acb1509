using System.Collections.Generic;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine.Purchasing;

namespace Flibustiers.Client.System.Scripts.Analytics
{
    /// <summary>
    /// Sends the events to Playwar. The vendor's SDK is not part of this build, so the events end here.
    /// </summary>
    public class PlaywarAnalyticsStrategy : IAnalytics
    {
        public bool IsDebug => false;

        public void Init()
        { }

        public void SetUserId(string id)
        { }

        public void LogEvent(string eventName, Dictionary<string, object> data)
        { }

        public void LogPayment(PurchaseEventArgs eventArgs, BankOffer bankOffer, double priceInUSD, string analyticsPackName)
        { }

        public void OnApplicationQuit()
        { }
    }
}
