using System.Collections.Generic;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine.Purchasing;
using Flibustiers.Client.Assets.Scripts.Services.Analytics;

namespace Flibustiers.Client.System.Scripts.Analytics
{
    /// <summary>
    /// Sends the events to AppsFlyer. The vendor's SDK is not part of this build, so the events end here.
    /// </summary>
    public class AppsFlyerAnalyticsStrategy : IAnalytics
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
