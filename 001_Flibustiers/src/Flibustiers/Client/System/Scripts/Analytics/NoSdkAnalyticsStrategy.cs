using System.Collections.Generic;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine.Purchasing;

namespace Flibustiers.Client.System.Scripts.Analytics
{
    /// <summary>
    /// The strategies whose vendor SDK is not part of this build: they take the events and send nothing.
    /// </summary>
    public abstract class NoSdkAnalyticsStrategy : IAnalytics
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
