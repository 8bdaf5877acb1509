/*
 * Analytics contract: init, set a user id, log named events with a data dictionary, log purchases
 * with the offer and USD price, handle quit, and report debug mode.
 */
using System.Collections.Generic;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine.Purchasing;

namespace Flibustiers.Client.System.Scripts.Analytics
{
  public interface IAnalytics
  {
    bool IsDebug { get; }
    void Init();
    void SetUserId(string id);
    void LogEvent(string eventName, Dictionary<string, object> data);
    void LogPayment(PurchaseEventArgs eventArgs, BankOffer bankOffer, double priceInUSD, string analyticsPackName);
    void OnApplicationQuit();
  }
}
