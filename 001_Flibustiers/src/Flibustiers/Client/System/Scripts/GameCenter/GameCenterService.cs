/*
 * Implements the social provider for Game Center, used to log in, link, unlink and check linked
 * accounts through server RPCs. One component instance is created lazily, survives scene loads,
 * and is destroyed when the Lifetime given to Init ends. Game Center identity data arrives as a
 * JSON string through CreateRequest, called by GameKitTokenReceiver, and is stored as the current
 * GCRegistrationRequest. Link, GetLogintToken and CheckLinkedAccount send that stored request to
 * the server once GetAccessToken calls them back, so CreateRequest has to have run first. Unlink
 * uses the Game Center id from the start user info instead.
 */
namespace Flibustiers.Client.System.Scripts.GameCenter
{
    using global::System;
    using global::System.Collections;

    using BelneVo.Flibustiers.Client.Api.Lifetimes;
    using Flibustiers.Client.Assets.System.Core.Extensions;
    using static Flibustiers.Client.Assets.System.Core.Game;
    using Flibustiers.Client.System.Core.Extensions;

    using BelneVo.Flibustiers.Common.Api;

    using UnityEngine;

    using UnityTools.Threading;

    public class GameCenterService : MonoBehaviour, ISocialProvider
    {
        private static GameCenterService _instance;

        private GCRegistrationRequest _currentRequest;

        public GCRegistrationRequest RegistrationRequest
        {
            get
            {
                return this._currentRequest;
            }
        }

        private IDisposable _cookie;

        private bool _authenticated;
        private Action _onSuccess;
        private Action<string> _onFail;

        public bool IsLoggedIn
        {
            get
            {
                return this._authenticated;
            }
        }

        /// <summary>
        /// The first access builds a GameObject carrying this component and marks it
        /// DontDestroyOnLoad. After Init's lifetime destroys it, Unity's overloaded null check
        /// treats the destroyed _instance as null, so the next access builds a fresh one.
        /// </summary>
        public static GameCenterService Instance
        {
            get
            {
                if (_instance != null)
                {
                    return _instance;
                }

                _instance = new GameObject("GameCenterService", typeof(GameCenterService)).GetComponent<GameCenterService>();
                DontDestroyOnLoad(_instance.gameObject);
                return _instance;
            }
        }

        private void DestroyOnLifetimeTerminated()
        {
            DestroyImmediate(gameObject);
        }

        /// <summary>
        /// Registers immediate destruction of this service's GameObject for when the lifetime
        /// terminates, and clears the logged-in flag.
        /// </summary>
        public void Init(Lifetime lifetime)
        {
            lifetime.AddAction(DestroyOnLifetimeTerminated);
            this._authenticated = false;
        }

        public UnityTask<bool> LogIn()
        {
            UnityTask<bool> stat = new UnityTask<bool>(UnityDispatcher.Instance);
            // Resolves at once when already authenticated.
            if (this.IsLoggedIn)
            {
                stat.Resolve(true);
                return stat;
            }

            return stat;
        }

        public UnityTask<bool> LogOut()
        {
            UnityTask<bool> stat = new UnityTask<bool>(UnityDispatcher.Instance);
            // Only clears the local flag and resolves true synchronously.
            this._authenticated = false;
            stat.Resolve(true);
            return stat;
        }

        /// <summary>
        /// Sends the request built by CreateRequest once GetAccessToken reports back; the token
        /// value is not read here, only its arrival matters.
        /// </summary>
        public UnityTask<BoolAck> Link()
        {
            var result = new UnityTask<BoolAck>(UnityDispatcher.Instance);

            this.GetAccessToken(
                                accessToken =>
                                    {
                                        // Without a request from CreateRequest nothing is sent and
                                        // result is not resolved.
                                        if (this.RegistrationRequest == null)
                                        {
                                            return;
                                        }

                                        Rpc.LinkGC(this.RegistrationRequest)
                                            .Then(response => result.Resolve(response));
                                    });

            return result;
        }

        public UnityTask<bool> Unlink()
        {
            var result = new UnityTask<bool>(UnityDispatcher.Instance);

            // With no Game Center id in the start user info, no request is made and the returned
            // task is not resolved.
            string id = State.StartUserInfo.GcId();
            if (id == null)
            {
                return result;
            }

            Rpc.UnlinkSocialAccount(new SocialId { Id = id }).Then(
                unlinkAck =>
                    {
                        // The task resolves with the server's result before the local logout or
                        // the error display runs.
                        result.Resolve(unlinkAck.Result);
                        if (unlinkAck.Result)
                        {
                            this.LogOut();
                        }
                        else
                        {
                            UI.Manager.ShowError(unlinkAck.ErrorMessageId);
                        }
                    });

            return result;
        }

        /// <summary>
        /// Like Link, but it also requires a non-empty access token, and it asks the server for a
        /// login token for the Game Center user.
        /// </summary>
        public UnityTask<RegistrationResponse> GetLogintToken()
        {
            var result = new UnityTask<RegistrationResponse>(UnityDispatcher.Instance);

            this.GetAccessToken(
                accessToken =>
                    {
                        if (this.RegistrationRequest == null || string.IsNullOrEmpty(accessToken))
                        {
                            return;
                        }

                        Rpc.GetLoginTokenForGCUser(this.RegistrationRequest)
                            .Then(response => result.Resolve(response));
                    });

            return result;
        }

        public UnityTask<Texture2D> GetSocialAvatar(string id)
        {
            return new UnityTask<Texture2D>(UnityDispatcher.Instance);
        }

        public UnityTask<LinkedUserResponse> CheckLinkedAccount()
        {
            var result = new UnityTask<LinkedUserResponse>(UnityDispatcher.Instance);

            this.GetAccessToken(
                accessToken =>
                    {
                        if (this.RegistrationRequest == null)
                        {
                            return;
                        }

                        Rpc.CheckGCLinkedAccounts(this.RegistrationRequest).Then(response => result.Resolve(response));
                    });
            return result;
        }

        public void GetAccessToken(Action<string> callback)
        {
        }

        /// <summary>
        /// Builds the current registration request from the JSON string passed in by
        /// GameKitTokenReceiver. A null input, or one starting with NSError, is logged and ignored,
        /// and any earlier request is kept.
        /// </summary>
        public void CreateRequest(string str)
        {
            Debug.Log(this.GetType().Name + ":" + global::System.Reflection.MethodBase.GetCurrentMethod().Name + ", GameKitWrapper_AccessToken: " + str);
            if (str == null || str.StartsWith("NSError"))
            {
                Debug.Log("GameKitWrapper_AccessToken, IOS [[GKLocalPlayer localPlayer] generateIdentityVerificationSignatureWithCompletionHandler] has ERROR: " + (str ?? string.Empty));
                return;
            }

            string newUrl = string.Empty;
            ulong newTimestamp = 0;
            string newSignature = string.Empty;
            string newSalt = string.Empty;
            string playerId = string.Empty;
            string bundleId = string.Empty;

            try
            {
                // Each field is read with ToString, which gives a string node as quoted JSON text,
                // so the quotes are trimmed: the node "abc" becomes abc.
                var js = I2.Loc.SimpleJSON.JSON.Parse(str);
                newUrl = js["publicKeyUrl"].ToString().Trim('"');
                ulong time;
                // A timestamp that does not parse as an unsigned integer leaves newTimestamp at 0
                // and does not fail the request: "1500000000123" parses, "abc" gives 0.
                if (ulong.TryParse(js["timestamp"].ToString().Trim('"'), out time))
                {
                    newTimestamp = time;
                }

                newSignature = js["signature"].ToString().Trim('"');
                newSalt = js["salt"].ToString().Trim('"');
                playerId = js["playerID"].ToString().Trim('"');
                bundleId = js["bundleID"].ToString().Trim('"');
            }
            catch (Exception e)
            {
                // Any parse failure keeps the previous _currentRequest unchanged.
                Debug.LogError(this.GetType().Name + ":" + global::System.Reflection.MethodBase.GetCurrentMethod().Name + ", Exception => " + e);
                return;
            }

            // Replaces any earlier request; Link, GetLogintToken and CheckLinkedAccount read it
            // through RegistrationRequest.
            this._currentRequest = new GCRegistrationRequest
                              {
                                  Data =
                                      new GameCenterAuthData
                                          {
                                              BundleId = bundleId,
                                              PlayerId = playerId,
                                              PublicKeyUrl = newUrl,
                                              Salt = newSalt,
                                              Signature =
                                                  newSignature,
                                              Timestamp = newTimestamp
                                          }
                              };
        }
    }
}
