/*
 * Implements the social provider on Google Play Games. It configures and activates the Play Games
 * platform and signs the player in and out. For linking, login-token requests and linked-account
 * checks, it sends the platform's server auth code to the server as the access token. The
 * component is created lazily, kept across scene loads, and destroyed when the Lifetime given to
 * Init ends. Logged-in state is read live from the platform rather than stored here.
 */
namespace Flibustiers.Client.System.Scripts.GooglePlay
{
    using global::System;
    using global::System.Collections;

    using BelneVo.Flibustiers.Client.Api.Lifetimes;
    using Flibustiers.Client.Assets.System.Core.Extensions;
    using static Flibustiers.Client.Assets.System.Core.Game;
    using Flibustiers.Client.System.Core.Extensions;

    using GooglePlayGames;
    using GooglePlayGames.BasicApi;

    using BelneVo.Flibustiers.Common.Api;

    using UnityEngine;

    using UnityTools.Threading;

    public class GooglePlayService : MonoBehaviour, ISocialProvider
    {
        private static GooglePlayService _instance;

        private IDisposable _cookie;
        private Action _onSuccess;
        private Action<string> _onFail;

        public bool IsLoggedIn
        {
            get
            {
                return PlayGamesPlatform.Instance.IsAuthenticated();
            }
        }

        /// <summary>
        /// Lazy singleton with the same pattern as the Game Center service: a DontDestroyOnLoad
        /// GameObject is rebuilt after its lifetime destroys it.
        /// </summary>
        public static GooglePlayService Instance
        {
            get
            {
                if (_instance != null)
                {
                    return _instance;
                }

                _instance = new GameObject("GooglePlayService", typeof(GooglePlayService)).GetComponent<GooglePlayService>();
                DontDestroyOnLoad(_instance.gameObject);
                return _instance;
            }
        }

        private void DestroyOnLifetimeTerminated()
        {
            DestroyImmediate(gameObject);
        }

        /// <summary>
        /// Needs to run before LogIn or GetAccessToken. The configuration is installed with
        /// InitializeInstance before Activate so the activated platform uses it; it requests email,
        /// an ID token, the profile and email OAuth scopes, and a server auth code.
        /// </summary>
        public void Init(Lifetime lifetime)
        {
            lifetime.AddAction(DestroyOnLifetimeTerminated);
            Debug.Log("Start Google Play initialization.");
            PlayGamesClientConfiguration configuration = new PlayGamesClientConfiguration.Builder().RequestEmail().RequestIdToken().AddOauthScope("profile").AddOauthScope("email").RequestServerAuthCode(false).Build();
            PlayGamesPlatform.InitializeInstance(configuration);

            PlayGamesPlatform.DebugLogEnabled = true;
            PlayGamesPlatform.Activate();
        }

        public UnityTask<bool> LogIn()
        {
            UnityTask<bool> result = new UnityTask<bool>(UnityDispatcher.Instance);

            if (this.IsLoggedIn)
            {
                result.Resolve(true);
                return result;
            }

            // The cookie is held while the platform's sign-in runs and is disposed in
            // Authenticate's callback.
            this._cookie = Root.DoNotReloadOnAppPauseCookie();
            Debug.Log("GooglePlay: start login method");
            this.Authenticate().Then(signedIn => result.Resolve(signedIn));

            return result;
        }

        private UnityTask<bool> Authenticate()
        {
            UnityTask<bool> result = new UnityTask<bool>(UnityDispatcher.Instance);

            Debug.Log("GooglePlay: start SignIn");
            PlayGamesPlatform.Instance.Authenticate(
                (success, errorMsg) =>
                {
                    // Released in the callback so that it is freed whether sign-in succeeds or
                    // fails.
                    if (this._cookie != null)
                    {
                        this._cookie.Dispose();
                        this._cookie = null;
                    }

                    if (success)
                    {
                        Debug.Log("Google Play successfully logged in.");
                    }
                    else
                    {
                        Debug.LogError("Google Play login failure: " + errorMsg);
                    }

                    // Resolves with the platform's success flag; errorMsg is only logged.
                    result.Resolve(success);
                },
                false);

            return result;
        }

        public UnityTask<bool> LogOut()
        {
            var stat = new UnityTask<bool>(UnityDispatcher.Instance);

            Debug.Log("GooglePlay: start logout method");
            // The returned task resolves with !IsLoggedIn, read right after EnumeratorEx.Wait
            // returns.
            IEnumerator del = this.LogOutCoroutine();
            EnumeratorEx.Wait(del);
            stat.Resolve(!this.IsLoggedIn);

            return stat;
        }

        public IEnumerator LogOutCoroutine()
        {
            Debug.Log("GooglePlay: already authenticated");
            PlayGamesPlatform.Instance.SignOut();
            // Waits until the platform reports signed out, then waits a further 0.7 seconds.
            yield return new WaitUntil(() => !this.IsLoggedIn);
            yield return new WaitForSeconds(0.7f);
        }

        public UnityTask<BoolAck> Link()
        {
            var result = new UnityTask<BoolAck>(UnityDispatcher.Instance);

            // The server auth code is sent as AccessToken, and only once GetAccessToken calls
            // back.
            this.GetAccessToken(accessToken => Rpc.LinkGP(new GPRegistrationRequest { AccessToken = accessToken }).Then(response => result.Resolve(response)));

            return result;
        }

        public UnityTask<bool> Unlink()
        {
            UnityTask<bool> result = new UnityTask<bool>(UnityDispatcher.Instance);

            // With no Google Play id in the start user info, no request is made and the task is
            // not resolved.
            string id = State.StartUserInfo.GpId();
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

        public UnityTask<RegistrationResponse> GetLogintToken()
        {
            var result = new UnityTask<RegistrationResponse>(UnityDispatcher.Instance);

            this.GetAccessToken(
                accessToken =>
                    {
                        // Null or empty codes are skipped and result is not resolved.
                        if (string.IsNullOrEmpty(accessToken))
                        {
                            return;
                        }

                        Rpc.GetLoginTokenForGPUser(new GPRegistrationRequest { AccessToken = accessToken })
                            .Then(response => result.Resolve(response));
                    });

            return result;
        }

        /// <summary>
        /// Asks for a server auth code only while signed in. Otherwise callback is not called, and
        /// the tasks of Link, GetLogintToken and CheckLinkedAccount stay unresolved.
        /// </summary>
        public void GetAccessToken(Action<string> callback)
        {
            Debug.Log("GooglePlay: GetServerAuthCode");
            if (this.IsLoggedIn)
            {
                PlayGamesPlatform.Instance.GetServerAuthCode(callback);
            }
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
                        // Only null is skipped here, so an empty code is still sent, unlike in
                        // GetLogintToken.
                        if (accessToken == null)
                        {
                            return;
                        }

                        Rpc.CheckGPLinkedAccounts(new GPRegistrationRequest { AccessToken = accessToken }).Then(response => result.Resolve(response));
                    });
            return result;
        }
    }
}
