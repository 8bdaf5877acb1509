/*
 * Turns analytics messages from the server into named event kinds, and turns generic events into
 * typed parameter sets for the back-office channel. OnServerAnalyticsEvent matches each message
 * type and value to at most one event kind. A value with no match logs nothing.
 * OnGenericAnalyticsEvent turns each property's string value into a System type. It skips
 * properties it cannot use, then logs one event through AnalyticsContext with the
 * BackOfficeAnalyticsStrategy type.
 */
using Flibustiers.Client.System.Scripts.Analytics;
using Flibustiers.Client.Assets.Scripts.Services.Analytics;
using UnityEngine;
using BelneVo.Flibustiers.Common.Api;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Flibustiers.Client.Assets.System.Core
{
    public class DorberoAnalyticsManager : AClientManager
    {
        public DorberoAnalyticsManager(BelneVo.Flibustiers.Client.Api.Lifetimes.Lifetime lifetime)
        {
            this.cya = lifetime;
        }
        public void OnServerAnalyticsEvent(DorbeRoAnalyticsMsg message)
        {
            switch (message.Type)
            {
                case DorbeRoAnalyticsType.Popups:
                    LogEvent(DorberoEventKind.compete_tutorial);
                    break;
                case DorbeRoAnalyticsType.Deposite:
                    // Only deposit values 1 and 2 log an event; a value such as 3 is ignored.
                    if (message.Value == 1) LogEvent(DorberoEventKind.first_deposite);
                    if (message.Value == 2) LogEvent(DorberoEventKind.second_deposite);
                    break;
                case DorbeRoAnalyticsType.Pier:
                    LogEvent(DorberoEventKind.ghost_pier);
                    break;
                case DorbeRoAnalyticsType.Level:
                    // The level and retention cases work the same way, with fixed thresholds. For
                    // example, Level with Value 6 or Retention with Value 14 logs nothing.
                    if (message.Value == 5) LogEvent(DorberoEventKind.reached_level_5);
                    if (message.Value == 10) LogEvent(DorberoEventKind.reached_level_10);
                    break;
                case DorbeRoAnalyticsType.Retention:
                    if (message.Value == 3) LogEvent(DorberoEventKind.day_3_retention);
                    if (message.Value == 7) LogEvent(DorberoEventKind.day_7_retention);
                    if (message.Value == 30) LogEvent(DorberoEventKind.day_30_retention);
                    break;
            }
        }

        public void OnGenericAnalyticsEvent(GenericClientAnalyticEvent notif)
        {
            string eventName = notif.Name;
            Dictionary<string, object> parameters = new Dictionary<string, object>();

            foreach (var item in notif.Properties)
            {
                // A property with no name, type or value is dropped without any warning, unlike a
                // failed conversion.
                if (item == null || string.IsNullOrEmpty(item.PropertyName) || string.IsNullOrEmpty(item.PropertyType) || string.IsNullOrEmpty(item.Value)) continue;

                try
                {
                    // The prefix is stripped and then added back, so "Int32" and "System.Int32"
                    // both resolve to System.Int32. An unknown name gives a null type, which makes
                    // ChangeType throw, and the catch then skips that property.
                    Type type = Type.GetType("System." + item.PropertyType.Replace("System.", string.Empty));
                    // Conversion uses the invariant culture, so "1.5" read as Double does not
                    // depend on the device locale.
                    var value = Convert.ChangeType(item.Value, type, CultureInfo.InvariantCulture);
                    // Add throws on a repeated property name, and the catch handles that too. The
                    // first value for a name is kept and later ones are only logged as warnings.
                    parameters.Add(item.PropertyName, value);
                }
                catch (Exception ex)
                {
                    Debug.LogWarningFormat("Exception on convert {0}:{1}:{2}", item.PropertyName, item.PropertyType, item.Value);
                    Debug.LogException(ex);
                    continue;
                }
            }
            // The event is still logged when every property was skipped, with an empty parameter
            // dictionary.
            LogBackOfficeEvent(eventName, parameters);
        }

        private void LogBackOfficeEvent(string eventName, Dictionary<string, object> parameters) {
            AnalyticsContext.LogEventOnly(eventName, parameters, new Type[] { typeof(BackOfficeAnalyticsStrategy) });
        }

        void LogEvent(DorberoEventKind eventKind) {
            AnalyticsContext.LogDorberoEvent(eventKind);
        }
    }
}
