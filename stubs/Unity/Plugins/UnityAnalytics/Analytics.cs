// Stands in for Unity Analytics (UnityEngine.Analytics): no analytics service is reached, so the
// reports go nowhere.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static void SetUserId(string userId)
        {
        }

        public static void SetUserBirthYear(int birthYear)
        {
        }

        public static void SetUserGender(Gender gender)
        {
        }

        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
        }

        public static void Transaction(string productId, decimal amount, string currency, string receiptPurchaseData, string signature)
        {
        }
    }
}
