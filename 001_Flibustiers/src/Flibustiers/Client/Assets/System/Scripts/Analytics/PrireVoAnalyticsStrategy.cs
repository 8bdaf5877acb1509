/*
 * Sends game analytics events to an HTTP endpoint. Init starts two background lookups, the
 * advertising identifier and Facebook's deferred app link, and caches their results in fields that
 * are attached to every later event. LogEvent, which SetUserId and LogPayment also use, builds a
 * query string with the event name, user id and event data. It also serializes a JSON body of
 * device, session and build details, then posts both through a coroutine started with Game.Run.
 * Events are dropped while State.StartUserInfo is null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Facebook.MiniJSON;
using Flibustiers.Client.System;
using Flibustiers.Client.System.Scripts.Analytics;
using Flibustiers.Client.System.Scripts.Facebook;
using Flibustiers.Client.Assets.System.Core;
using static Flibustiers.Client.Assets.System.Core.Game;
using Flibustiers.Client.Assets.System.Core.GameLogic;
using UnityEngine;
using UnityEngine.Purchasing;
using BelneVo.Flibustiers.Common.Api;

namespace Flibustiers.Client.Assets.System.Scripts.Analytics
{
    public class PrireVoAnalyticsStrategy : IAnalytics
    {
        public static readonly string Domain = "https://analytics.example/event.php?";

        /// <summary>
        /// Empty until the advertising-id callback fires, so events sent earlier carry an empty
        /// advertisingId.
        /// </summary>
        private string _advertisingId = string.Empty;

        /// <summary>
        /// Holds the latest non-empty deferred app link URL from Facebook, which is sent as
        /// fbDeepLink.
        /// </summary>
        private string _deepLink = string.Empty;

        public PrireVoAnalyticsStrategy()
        { }

        public bool IsDebug => true;

        public void Init()
        {
            UnityEngine.Debug.Log(GetType().Name + ": Init");
            // Each lookup has its own try block, so a failure while requesting the advertising id
            // still lets the deep-link lookup run.
            try
            {
                Application.RequestAdvertisingIdentifierAsync(delegate(string id, bool enabled, string errorMessage) { _advertisingId = id; });
            }
            catch (Exception exception)
            {
                UnityEngine.Debug.Log(GetType().Name + ": Init: " + exception.Message);
            }

            try
            {
                // The deferred link is fetched through the Facebook SDK. If FBService is not
                // initialized yet, the fetch waits for its OnInitialize event and is wrapped in
                // Catch.Error, so an exception there is reported instead of escaping the event.
                if (FBService.Instance.Initialized)
                {
                    Facebook.Unity.FB.Mobile.FetchDeferredAppLinkData(DeepLinkCallback);
                }
                else
                {
                    FBService.Instance.OnInitialize += delegate
                    {
                        Catch.Error(() => Facebook.Unity.FB.Mobile.FetchDeferredAppLinkData(DeepLinkCallback), GetType().Name + ": Init: {0}");
                    };
                }
            }
            catch (Exception exception)
            {
                UnityEngine.Debug.Log(GetType().Name + ": Init: " + exception.Message);
            }
        }

        private void DeepLinkCallback(Facebook.Unity.IAppLinkResult result)
        {
            UnityEngine.Debug.Log(GetType().Name + ": DeepLinkCallback: " + result);
            // An empty or missing URL leaves any previously stored link in place.
            if (result != null && !string.IsNullOrEmpty(result.Url))
            {
                _deepLink = result.Url;
            }
        }

        public void SetUserId(string id)
        {
            UnityEngine.Debug.Log(GetType().Name + ": SetUserId: " + id);
            LogEvent("E_SetUserId", new Dictionary<string, object>
            {
                { "id", id }
            });
        }

        public void SetUserGender(UserGender userGender)
        { }

        public void SetUserBirthYear(int year)
        { }

        public void LogPayment(PurchaseEventArgs e, BankOffer bankOffer, double priceInUSD, string analyticsPackName)
        {
            UnityEngine.Debug.Log(GetType().Name + ": LogPayment: " + priceInUSD);

            var parameters = new Dictionary<string, object>();

            // The receipt is added only when the store supplied one, while the other fields are
            // always sent. bankOffer is not sent, and priceInUSD is only logged locally.
            if (e.purchasedProduct.hasReceipt)
            {
                parameters["receipt"] = e.purchasedProduct.receipt;
            }

            parameters["transactionID"] = e.purchasedProduct.transactionID;
            parameters["id"] = analyticsPackName;
            parameters["storeSpecificId"] = e.purchasedProduct.definition.storeSpecificId;
            parameters["description"] = e.purchasedProduct.metadata.localizedDescription;
            parameters["title"] = e.purchasedProduct.metadata.localizedTitle;
            parameters["price"] = e.purchasedProduct.metadata.localizedPriceString;
            parameters["currencyCode"] = e.purchasedProduct.metadata.isoCurrencyCode;

            LogEvent("LogPayment", parameters);
        }

        public void OnApplicationQuit()
        { }

        /// <summary>
        /// Example: with Domain ending in "?", user id 7 and data {id: "42"}, the URL becomes
        /// Domain + "EventName=E_SetUserId&amp;UserId=7&amp;id=42&amp;randomCache_N=V", where N is
        /// from 0 to 99999 and V is a random float.
        /// </summary>
        public void LogEvent(string eventName, Dictionary<string, object> data = null)
        {
            if (State.StartUserInfo == null)
            {
                return;
            }
            
            var userId = State.StartUserInfo.UserId.Id;
            var address = new StringBuilder(Domain, 500);
            address.AppendFormat("EventName={0}", Uri.EscapeUriString(eventName));
            address.AppendFormat("&UserId={0}", Uri.EscapeUriString(userId.ToString()));
           
            if (data != null)
            {
                // Keys and values go through EscapeDataString, so characters such as & or = inside
                // them are percent-encoded. Values are turned into text with Convert.ToString.
                foreach (var pair in data)
                {
                    address.AppendFormat("&{0}={1}", Uri.EscapeDataString(pair.Key), Uri.EscapeDataString(Convert.ToString(pair.Value)));
                }
            }

            // A randomly named parameter with a random value makes each URL unique, so an
            // intermediate cache cannot answer with an earlier response.
            address.AppendFormat("&{0}={1}", Uri.EscapeUriString("randomCache_" + UnityEngine.Random.Range(0, 100000)), Uri.EscapeUriString(UnityEngine.Random.value.ToString()));

            // The same data dictionary is also nested under "data" in the JSON body, so event
            // fields reach the server in both the query string and the body.
            var jsonParameters = new Dictionary<string, object>
                                 {
                                     { "eventName", eventName },

                                     { "userId", userId },
                                     { "platform", Application.platform.ToString() },

                                     { "deviceModel", SystemInfo.deviceModel },
                                     { "deviceName", SystemInfo.deviceName },
                                     { "deviceType", SystemInfo.deviceType.ToString() },
                                     { "deviceUniqueIdentifier", SystemInfo.deviceUniqueIdentifier },

                                     { "operatingSystem", SystemInfo.operatingSystem },
                                     { "systemMemorySize", SystemInfo.systemMemorySize },

                                     { "graphicsDeviceID", SystemInfo.graphicsDeviceID.ToString() },
                                     { "graphicsDeviceName", SystemInfo.graphicsDeviceName },
                                     { "graphicsDeviceType", SystemInfo.graphicsDeviceType.ToString() },
                                     { "graphicsDeviceVendor", SystemInfo.graphicsDeviceVendor },
                                     { "graphicsShaderLevel", SystemInfo.graphicsShaderLevel },

                                     { "screenDpi", Screen.dpi},
                                     { "screenWidth", Screen.width },
                                     { "screenHeight", Screen.height },

                                     { "loginToken", ConnectionManager.LoginTokenData == null ? string.Empty : ConnectionManager.LoginTokenData.Token },
                                     { "playerName", State.PlayerName },
                                     { "deviceTime", DateTime.Now },
                                     { "timeSourceTicks", TimeSource.Now.Ticks },
                                     { "data", data },

                                     { "advertisingId", _advertisingId },
                                     { "serverHostName", ConnectionManager.ServerHostname },
                                     { "clientVersion", SettingsHelper.BuildVersion},
                                     { "fbDeepLink", _deepLink },
                                 };


            var postData = Json.Serialize(jsonParameters);
            // Supplying post data makes WWW send a POST. The request runs as a coroutine, and
            // LogEvent returns without waiting for it.
            Game.Run(DoRequest(address.ToString(), Encoding.UTF8.GetBytes(postData)));
        }


        private IEnumerator DoRequest(string url, byte[] postData)
        {
            // The loader is disposed after the yield, once the request has finished.
            var loader = new WWW(url, postData);
            yield return loader;
            if (loader.isDone)
            { }
            loader.Dispose();
        }
    }
}
