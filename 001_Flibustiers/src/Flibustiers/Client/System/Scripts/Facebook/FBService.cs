/*
 * Wraps the Facebook Unity SDK as a single persistent component: Instance creates it on first
 * access and keeps it across scene loads, and Init ties its destruction to a Lifetime and starts
 * the SDK. Login, logout and profile loading talk to Facebook directly, while Link, Unlink, the
 * login-token request and the linked-account check send the current access token or id to the game
 * server through Rpc. Purchases are queued and passed to FB.LogPurchase only once both this
 * service and the SDK are initialized. The queue is flushed on init, on each LogPurchase and when
 * the app resumes. Results come back as UnityTask values resolved from SDK or server callbacks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using Flibustiers.Client.System.Scripts.Analytics;
using BelneVo.Flibustiers.Common.Api;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Core.Extensions;
using static Flibustiers.Client.Assets.System.Core.Game;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using UnityEngine;
using UnityTools.Threading;

namespace Flibustiers.Client.System.Scripts.Facebook
{
    public class FBService : MonoBehaviour, ISocialProvider
    {
        private readonly string _fbUrl = "https://graph.facebook.com/v2.11";

        /// <summary>
        /// Backing field for the lazily created singleton.
        /// </summary>
        private static FBService _instance;
        private Action _onFbLoginSuccess;
        private Action<string> _onFbLoginCancelledOrFailed;
        /// <summary>
        /// Held only while the login dialog is open and disposed in the login callback.
        /// </summary>
        private IDisposable _cookie;
        /// <summary>
        /// Set at the start of Init, before the SDK finishes its own initialization, so members
        /// also check FB.IsInitialized or FB.IsLoggedIn where that matters.
        /// </summary>
        private bool _initialized;

        /// <summary>
        /// Purchases logged before the SDK is ready wait here until ProcessPurchases can send them
        /// in order.
        /// </summary>
        private readonly Queue<Purchase> _purchasesQueue = new Queue<Purchase>();
        private readonly List<string> _readPermissions = new List<string> { "public_profile", "email" };
        private readonly List<string> _publishPermissions = new List<string> { "publish_actions" };
        private FBPCAuth _fbPCAuth;
        /// <summary>
        /// Records whether the "I2 Language" player preference key exists at Init time.
        /// </summary>
        private bool _hasLocale;

        /// <summary>
        /// Empty until the InitFbProductUrl server call returns.
        /// </summary>
        public string FbProductUrl = string.Empty;

        public string ProfilePhotoUrl { get; private set; }

        public string Locale { get; private set; }

        public string FullName { get; private set; }

        public bool IsLoggedIn
        {
            get { return _initialized && FB.IsLoggedIn; }
        }

        public string CurrentAccessToken
        {
            // Null unless the service is initialized and the SDK reports a logged-in user.
            get { return !_initialized || !FB.IsLoggedIn ? null : AccessToken.CurrentAccessToken.TokenString; }
        }

        public bool Initialized
        {
            get { return _initialized; }
        }

        public event Action OnInitialize;

        public static FBService Instance
        {
            get
            {
                // UnityEngine.Object overloads ==, so this also recreates the component after its
                // GameObject has been destroyed, for example by DestroyOnLifetimeTerminated.
                if (_instance == null)
                {
                    _instance = new GameObject("FBService", typeof(FBService)).GetComponent<FBService>();
                    DontDestroyOnLoad(_instance.gameObject);
                }
                return _instance;
            }
        }

        private void DestroyOnLifetimeTerminated()
        {
            DestroyImmediate(this.gameObject);
        }

        public void Init(Lifetime lifetime)
        {
            // When the lifetime ends, the GameObject is destroyed immediately, and a later
            // Instance access creates a fresh one.
            lifetime.AddAction(DestroyOnLifetimeTerminated);
            _hasLocale = PlayerPrefs.HasKey("I2 Language");
            Debug.Log("Start Facebook initialization.");
            _initialized = true;
            // If the SDK was already initialized, OnInitComplete does not run, so app activation
            // and the purchase flush happen here instead. OnInitialize is not raised on this path.
            if (!FB.IsInitialized)
            {
                FB.Init(OnInitComplete);
            }
            else
            {
                FB.ActivateApp();

                ProcessPurchases();
            }
        }

        private void OnInitComplete()
        {
            // On failure the remaining steps are skipped, so OnInitialize subscribers are not
            // notified and queued purchases stay queued.
            if (!FB.IsInitialized)
            {
                Debug.Log("Facebook SDK failed to init.");
                return;
            }
            FB.ActivateApp();
            ProcessPurchases();
            Debug.Log("Facebook SDK inited.");
            // Subscriber exceptions are caught by Catch.Error, so they do not stop the profile
            // load that follows.
            Catch.Error(() =>
            {
                if (OnInitialize != null)
                {
                    OnInitialize();
                }
            }, string.Empty);
            if (FB.IsLoggedIn)
            {
                LoadBasicProfileData();
            }
        }

        public UnityTask<bool> LogIn()
        {
            var result = new UnityTask<bool>(UnityDispatcher.Instance);
            if (!_initialized)
            {
                Debug.Log("You are trying to sign in. Facebook is not initialized");
                result.Resolve(false);
            }
            // An already logged-in user resolves true immediately without showing the dialog.
            if (IsLoggedIn)
            {
                result.Resolve(true);
                return result;
            }
            // The cookie is taken before the dialog opens and disposed in its callback, so it
            // covers the whole time the login dialog is open.
            _cookie = Game.Root.DoNotReloadOnAppPauseCookie();

            Debug.Log("Start Facebook login with permissions: ");
            foreach (string item in _readPermissions)
            {
                Debug.Log("- " + item);
            }
            FB.LogInWithReadPermissions(_readPermissions, res =>
            {
                Debug.Log("OnFBLoggedIn " + (res.AccessToken != null ? "" + res.AccessToken + res.AccessToken.TokenString : "Error: " + res.Error));
                if (_cookie != null)
                {
                    _cookie.Dispose();
                    _cookie = null;
                }
                // Resolves true only when the user did not cancel and the SDK reported no error.
                result.Resolve(!res.Cancelled && string.IsNullOrEmpty(res.Error));
                if (res.Cancelled || !string.IsNullOrEmpty(res.Error))
                {
                    Debug.Log("result.Error " + res.Error + " result.Cancelled " + res.Cancelled);
                }
                else
                {
                    // In debug builds the deferred app link is not fetched, but the profile is
                    // loaded in either case.
                    if (!Game.IsDebug)
                    {
                        FB.Mobile.FetchDeferredAppLinkData(DeepLinkCallback);
                    }
                    LoadBasicProfileData();
                }
            });
            return result;
        }

        public UnityTask<bool> LogOut()
        {
            var result = new UnityTask<bool>(UnityDispatcher.Instance);
            if (!_initialized)
            {
                Debug.Log("You are trying to sign out. Facebook is not initialized");
                result.Resolve(true);
            }
            if (FB.IsLoggedIn)
            {
                // The SDK logout is dispatched through UnityDispatcher.DispatchWait before the
                // task resolves true.
                UnityDispatcher.Instance.DispatchWait(FB.LogOut);
                result.Resolve(true);
            }
            return result;
        }

        public UnityTask<BoolAck> Link()
        {
            var result = new UnityTask<BoolAck>(UnityDispatcher.Instance);
            var request = new FBRegistrationRequest
            {
                AccessToken = CurrentAccessToken,
            };
            Rpc.LinkFB(request)
               .Then(res =>
               {
                   result.Resolve(res);
               });
            return result;
        }

        public UnityTask<bool> Unlink()
        {
            var result = new UnityTask<bool>(UnityDispatcher.Instance);
            // If no Facebook id is linked, the task is returned without being resolved.
            var fbId = State.StartUserInfo.FbId();
            if (fbId == null)
            {
                return result;
            }
            var request = new SocialId
            {
                Id = fbId
            };
            Rpc.UnlinkSocialAccount(request)
               .Then(res =>
               {
                   result.Resolve(res.Result);
                   // After a successful server unlink, the local Facebook session is also logged
                   // out. Otherwise the server's error message id is shown.
                   if (res.Result)
                   {
                       LogOut();
                   }
                   else
                   {
                       Game.UI.Manager.ShowError(res.ErrorMessageId);
                   }
               });
            return result;
        }

        public UnityTask<RegistrationResponse> GetLogintToken()
        {
            var result = new UnityTask<RegistrationResponse>(UnityDispatcher.Instance);
            // Without an access token, no request is sent and the task stays unresolved.
            if (string.IsNullOrEmpty(CurrentAccessToken))
            {
                return result;
            }
            var request = new FBRegistrationRequest
                          {
                              AccessToken = CurrentAccessToken,
                          };
            Rpc.GetLoginTokenForFBUser(request)
               .Then(response =>
                     {
                         result.Resolve(response);
                     });
            return result;
        }

        public UnityTask<Texture2D> GetSocialAvatar(string id)
        {
            var result = new UnityTask<Texture2D>(UnityDispatcher.Instance);
            if (!_initialized)
            {
                Debug.Log("You are trying to LoadPhoto. Facebook is not initialized");
                return result;
            }
            // Ids may carry an "fb" prefix and underscores. For example, "fb_12345" becomes
            // "_12345" and then "12345" before the Graph picture request.
            if (id.StartsWith("fb"))
            {
                id = id.Substring(2);
            }
            id = id.Replace("_", string.Empty);
            FB.API(string.Format("/{0}/picture?width=200&height=200", id), HttpMethod.GET, delegate(IGraphResult res)
            {
                if (string.IsNullOrEmpty(res.Error) && !res.Cancelled)
                {
                    // A returned texture 8 pixels wide resolves as null. On an error or cancel,
                    // only a warning is logged and the task stays unresolved.
                    result.Resolve(res.Texture.width == 8 ? null : res.Texture);
                }
                else
                {
                    Debug.LogWarning("Cant load FB avatar : " + res.Error);
                }
            });
            return result;
        }

        public UnityTask<LinkedUserResponse> CheckLinkedAccount()
        {
            var result = new UnityTask<LinkedUserResponse>(UnityDispatcher.Instance);
            if (string.IsNullOrEmpty(CurrentAccessToken))
            {
                return result;
            }
            var request = new FBRegistrationRequest
                          {
                              AccessToken = CurrentAccessToken,
                          };
            Rpc.CheckFBLinkedAccounts(request).
                Then(res =>
                {
                    result.Resolve(res);
                });
            return result;
        }

        private IEnumerator FbTextureLoader(string url, Action<Texture2D> callback)
        {
            var loader = new WWW(url);
            yield return loader;
            if (string.IsNullOrEmpty(loader.error))
            {
                // Uses the same width check as GetSocialAvatar, and a failed download passes null
                // to the callback.
                callback(loader.texture.width == 8 ? null : loader.texture);
            }
            else
            {
                callback(null);
            }
            loader.Dispose();
        }

        public void LogPurchase(float logPurchase, string currency = null, Dictionary<string, object> parameters = null)
        {
            // The purchase is enqueued first and then flushed, so one logged before the SDK is
            // ready is kept for a later flush.
            _purchasesQueue.Enqueue(new Purchase
            {
                logPurchase = logPurchase,
                currency = currency,
                parameters = parameters
            });
            ProcessPurchases();
        }

        private void DeepLinkCallback(IAppLinkResult result)
        {
            if (!string.IsNullOrEmpty(result.Url))
            {
                Debug.Log("[FBService] DeepLinkCallback recieved url: " + result.Url);
            }
        }

        private void OnApplicationPause(bool pauseStatus)
        {
            // Unity calls this with pauseStatus false when the app resumes. Only then, and only
            // after Init, is the app re-activated and the queue flushed, with the SDK initialized
            // first if it is not already.
            if (!_initialized || pauseStatus)
            {
                return;
            }
            if (FB.IsInitialized)
            {
                FB.ActivateApp();
                ProcessPurchases();
            }
            else
            {
                FB.Init(() =>
                {
                    FB.ActivateApp();
                    ProcessPurchases();
                });
            }
        }

        private void ProcessPurchases()
        {
            if (!_initialized || !FB.IsInitialized)
            {
                return;
            }
            // Drains the queue in FIFO order, and nothing is dequeued unless both initialization
            // flags are set.
            while (_purchasesQueue.Count != 0)
            {
                var purchase = _purchasesQueue.Dequeue();
                FB.LogPurchase(purchase.logPurchase, purchase.currency, purchase.parameters);
            }
        }

        public void LoadBasicProfileDataStanalone()
        {
        }

        private void LoadBasicProfileData()
        {
            // Requests the user's name, locale and a 200x200 picture, and reads the picture URL
            // from picture.data.url.
            FB.API("/me?fields=name,locale,picture.width(200).height(200)", HttpMethod.GET, delegate(IGraphResult result)
            {
                if (string.IsNullOrEmpty(result.Error) && !result.Cancelled)
                {
                    FullName = result.ResultDictionary["name"] as string;
                    var data = (result.ResultDictionary["picture"] as IDictionary)["data"] as IDictionary;
                    ProfilePhotoUrl = data["url"] as string;
                    object locale;
                    // Locale is optional in the response, so TryGetValue leaves it null when it is
                    // absent.
                    Locale = result.ResultDictionary.TryGetValue("locale", out locale) ? locale as string : null;
                    SetStartupLanguage();
                }
                Debug.Log("My name: " + FullName);
                Debug.Log("My photo URL: " + ProfilePhotoUrl);
            });
        }

        private void SetStartupLanguage()
        {
        }

        private IEnumerator FbDataLoader(string url, Action<string> callback)
        {
            var loader = new WWW(url);
            yield return loader;
            if (string.IsNullOrEmpty(loader.error))
            {
                // Passes the response body as text, or null when the download reported an error.
                callback(loader.text);
            }
            else
            {
                callback(null);
            }
            loader.Dispose();
        }

        #region ISocialProvider

       
        public void InitFbProductUrl()
        {
           
            var request = new GetFBAvailableProductsPathRequest();
            Rpc.GetFBOrdersPath(request)
               .Then(res =>
               {
                   // Stores the path without the host, as the server returns it.
                   FbProductUrl = res.UriWithoutHost;
               });
        }
        #endregion

        private struct Purchase
        {
            public float logPurchase;
            public string currency;
            public Dictionary<string, object> parameters;
        }

        public void ShareImage(Texture2D imageTexture, FacebookDelegate<IGraphResult> callback)
        {
            // The upload runs inside the publish-permission callback, so it starts only after the
            // permission dialog completes. The image is sent as a PNG named after
            // Application.productName.
            GetPublishPermission(res =>
            {
                var bytes = imageTexture.EncodeToPNG();
                var wwwForm = new WWWForm();
                wwwForm.AddBinaryData("image", bytes, string.Format("{0}.png", Application.productName));
                FB.API("me/photos", HttpMethod.POST, callback, wwwForm);
            });
        }

        public void GetPublishPermission(FacebookDelegate<ILoginResult> callback)
        {
            FB.LogInWithPublishPermissions(_publishPermissions, callback);
        }
    }
}
