// Stands in for the Facebook SDK for Unity (Facebook.Unity): no Facebook service is reached here, so the SDK never
// finishes initialising, no sign-in succeeds and every call answers with an error.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    /// <summary>
    /// Init runs its callback at once yet IsInitialized stays false, unlike the SDK; every call
    /// taking a callback answers immediately with the shared error result, and the rest do nothing.
    /// </summary>
    public static class FB
    {
        public static string AppId
        {
            get { return string.Empty; }
        }

        public static bool IsInitialized
        {
            get { return false; }
        }

        public static bool IsLoggedIn
        {
            get { return false; }
        }

        public static void Init(Action onInitComplete)
        {
            onInitComplete?.Invoke();
        }

        public static void ActivateApp()
        {
        }

        public static void LogOut()
        {
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            callback?.Invoke(FailedResult.Instance);
        }

        public static void LogInWithPublishPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            callback?.Invoke(FailedResult.Instance);
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, WWWForm formData = null)
        {
            callback?.Invoke(FailedResult.Instance);
        }

        public static void ShareLink(Uri contentURL, string contentTitle, string contentDescription, Uri photoURL, FacebookDelegate<IResult> callback)
        {
            callback?.Invoke(FailedResult.Instance);
        }

        public static void LogPurchase(float logPurchase, string currency, Dictionary<string, object> parameters)
        {
        }

        public static class Mobile
        {
            public static void FetchDeferredAppLinkData(FacebookDelegate<IAppLinkResult> callback)
            {
                callback?.Invoke(FailedResult.Instance);
            }
        }
    }
}
