/*
 * Forwards analytics calls directly to Unity Analytics, translating the game's gender enum and
 * taking the transaction amount and currency from the store's product metadata. Init and
 * OnApplicationQuit do nothing.
 */
using System;
using System.Collections.Generic;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine.Analytics;
using UnityEngine.Purchasing;

using Gender = UnityEngine.Analytics.Gender;

namespace Flibustiers.Client.System.Scripts.Analytics
{
    public class UnityAnalyticsStrategy : IAnalytics
    {
        public UnityAnalyticsStrategy()
        { }

        public bool IsDebug => false;

        public void Init()
        { }

        public void SetUserId(string id)
        {
            UnityEngine.Analytics.Analytics.SetUserId(id);
        }

        public void SetUserBirthYear(int year)
        {
            UnityEngine.Analytics.Analytics.SetUserBirthYear(year);
        }

        public void SetUserGender(UserGender userGender)
        {
            // Each known UserGender maps to the matching Unity Gender value, and any other value
            // throws ArgumentOutOfRangeException.
            switch (userGender)
            {
                case UserGender.Male:
                {
                    UnityEngine.Analytics.Analytics.SetUserGender(Gender.Male);
                    break;
                }
                case UserGender.Female:
                {
                    UnityEngine.Analytics.Analytics.SetUserGender(Gender.Female);
                    break;
                }
                case UserGender.Unknown:
                {
                    UnityEngine.Analytics.Analytics.SetUserGender(Gender.Unknown);
                    break;
                }
                default:
                    throw new ArgumentOutOfRangeException("userGender", userGender, null);
            }
        }

        public void LogEvent(string eventName, Dictionary<string, object> data = null)
        {
            // A null data argument is passed to CustomEvent as it is.
            UnityEngine.Analytics.Analytics.CustomEvent(eventName, data);
        }

        public void LogPayment(PurchaseEventArgs eventArgs, BankOffer bankOffer, double priceInUSD, string analyticsPackName)
        {
            var product = eventArgs.purchasedProduct;
            // The amount is the product's localized price in the store currency named by
            // isoCurrencyCode, not priceInUSD. The receipt and signature arguments are passed as
            // null.
            UnityEngine.Analytics.Analytics.Transaction(analyticsPackName, product.metadata.localizedPrice, product.metadata.isoCurrencyCode, null, null);
        }

        public void OnApplicationQuit()
        { }
    }
}
