/*
 * Drives the client from network check to a loaded game: Connect picks a login provider, gives it
 * this manager's failure, redirect and found callbacks, and starts ConnectAsync. That coroutine
 * checks reachability, opens the RPC connection, registers through the provider, settles the
 * license agreement, loads or downloads game data, loads the player state and starts platform
 * SDKs, reporting status and progress to ActiveWatcher along the way. Any failure stops the
 * coroutine and ends the connection lifetime before the watcher hears of it. Awake must run before
 * Connect, because it creates the RPC client that every step uses. The login token and redirect
 * host live in PlayerPrefs, so they outlast the session.
 */
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Core.GameLogic;
using Flibustiers.Client.Assets.System.Scripts.Analytics;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts.Analytics;
using Flibustiers.Client.System.Scripts.Facebook;
using Flibustiers.Client.System.Scripts.GameCenter;
using Flibustiers.Client.System.Scripts.GooglePlay;
using Flibustiers.Client.System.Scripts.RPC;
using BelneVo.Flibustiers.Client.Api;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Void = BelneVo.Flibustiers.Common.Api.Void;

namespace Flibustiers.Client.System.Scripts.RPC
{
    public class ConnectionManager : MonoBehaviour
    {
        /// <summary>
        /// Exposed unchanged through DefaultLoginToken.
        /// </summary>
        private static readonly string _loginTokenDefault = "mail token";
        private static string  _loginToken = _loginTokenDefault;
        private static TokenData _tokenData = null;
		
        /// <summary>
        /// Inspector-set localization terms; ConnectAsync turns each into displayed text through
        /// ScriptLocalization.Get.
        /// </summary>
        [Group("StatusStrings")] [SerializeField] private string _ssReachingServer;
        [SerializeField] private string _ssLoginIn;
        [SerializeField] private string _ssEnterTheCity;
        [SerializeField] private string _ssFail;
        
        /// <summary>
        /// Server version 12 against local 11 gives true and a download; equal versions skip the
        /// download.
        /// </summary>
        private bool GdIsAbsolete => Game.ServerInfo.GdVersion > Game.ExternalDataLoader.GetGdVersion();
        private RpcClient2 _rpcClient;
        public RpcClient2 RpcClient => _rpcClient;

        public IWatcher ActiveWatcher { get; set; }

        private LifetimeDefinition _connectionLifetimeDefinition;
        private LifetimeDefinition _connectionManagerLifetimeDefinition;
        private Coroutine _connectionCoroutine;
        private Coroutine _pingCoroutine;

        public bool _updateSuggested = false;

        #region Exchange Variables

        /// <summary>
        /// Set in Connect; LicenseAgreement dereferences it, so that property throws if read before
        /// Connect.
        /// </summary>
        private LoginProviderBase _loginProvider = null;
        
        /// <summary>
        /// On Android the device identifier stays the same between reads; elsewhere every read
        /// returns a new Guid, so callers should read it once and keep the value.
        /// </summary>
        public string SuggestedUserName => Application.platform == RuntimePlatform.Android ? SystemInfo.deviceUniqueIdentifier : Guid.NewGuid().ToString();

        //Exhange params
        #region Exhange fields
        public TokenData LoginTokenData
        {
            get
            {
                // Every read parses the stored JSON anew, so ServerHostname and ServerPort each
                // parse it twice per call.
                var tokenJson = PlayerPrefs.GetString(SettingsHelper.LoginTokenDataParamKey, string.Empty);
                if (string.IsNullOrEmpty(tokenJson))
                {
                    return null;
                }
                var storedToken = UnityEngine.JsonUtility.FromJson<TokenDataSerializable>(tokenJson);
                return storedToken.GetTokenData();
            }
            set
            {
                // Assigning null deletes the key, so the next read returns null and the hostname
                // and port fall back to their defaults.
                if (value == null)
                {
                    PlayerPrefs.DeleteKey(SettingsHelper.LoginTokenDataParamKey);
                    PlayerPrefs.Save();
                    return;
                }

                var json = UnityEngine.JsonUtility.ToJson(TokenDataSerializable.FromTokenData(value));
                PlayerPrefs.SetString(SettingsHelper.LoginTokenDataParamKey, json);
                PlayerPrefs.Save();
            }
        }

        public LicenseAgreementVersion LicenseAgreement => _loginProvider.LicenseAgreementVersion;

        public string DefaultLoginToken => _loginTokenDefault;

        public string ServerHostname
        {
            get
            {
                // A stored token's host wins over the configured hostname.
                return LoginTokenData == null ? SettingsHelper.ServerHostname : LoginTokenData.Host;
            }
            set
            {
                PlayerPrefs.SetString(SettingsHelper.ServerHostnameParamKey, value);
                // Clearing the redirect makes MakeConnection use the newly set hostname instead of
                // an earlier redirect target.
                RedirectServerHost = null;
            }
        }

        public string ServerPort
        {
            get
            {
                // Without a token the port is "443"; with one it is whatever port string the token
                // holds.
                return LoginTokenData == null ? 443.ToString() : LoginTokenData.Port;
            }
        }

        public string RedirectServerHost
        {
            get
            {
                // Returns null when no redirect has been stored.
                return PlayerPrefs.GetString(SettingsHelper.RedirectServerHostParamKey, null);
            }
            set
            {
                PlayerPrefs.SetString(SettingsHelper.RedirectServerHostParamKey, value);
            }
        }

        #endregion Exhange fields

        #endregion Exchange Variables
        /// <summary>
        /// Each call takes a fresh provider and restarts the sequence from the beginning,
        /// cancelling any attempt already in progress.
        /// </summary>
        public void Connect()
        {
            _loginProvider = LoginProviderBase.GetLoginProvider();
            _loginProvider.Init(this, LoginFailed, ConnectionFail, ConnectionFinded, Redirect);

            StartConnectionCoroutine();
        }

        private void StartConnectionCoroutine()
        {
            // Stopping first keeps at most one ConnectAsync running and ends the previous
            // connection lifetime.
            StopConnectionCoroutine();
            _connectionCoroutine = StartCoroutine(ConnectAsync());
        }

        public void StartPingCoroutine()
        {
            // Restarting rather than adding keeps only one ping loop alive.
            if (_pingCoroutine != null)
            {
                StopCoroutine(_pingCoroutine);
            }
            _pingCoroutine = StartCoroutine(PingConnection());
        }

        /// <summary>
        /// Both fields are nulled after stopping, so repeated calls from several failure callbacks
        /// do nothing extra.
        /// </summary>
        private void StopConnectionCoroutine()
        {
            if (_connectionCoroutine != null)
            {
                StopCoroutine(_connectionCoroutine);
                _connectionCoroutine = null;
            }
            if (_connectionLifetimeDefinition != null)
            {
                _connectionLifetimeDefinition.Terminate();
                _connectionLifetimeDefinition = null;
            }
        }

        void Awake()
        {
            // Lives until OnApplicationQuit; each connection lifetime is defined under it, so
            // terminating it also ends any open connection and both subscriptions.
            _connectionManagerLifetimeDefinition = Lifetimes.Define(EternalLifetime.Instance, "ConnectionManager");

            var lifetime = _connectionManagerLifetimeDefinition.Lifetime;
            _rpcClient = new RpcClient2(lifetime, UnityTools.Threading.UnityDispatcher.Instance);

            // A close only stops the sequence, while an error also tells the watcher the
            // connection was lost.
            _rpcClient.OnClosed.Subscribe(lifetime, ProcessConnectionClosed);
            _rpcClient.OnError.Subscribe(lifetime, ProcessConnectionError);
        }

        void OnApplicationQuit()
        {
			AnalyticsContext.OnApplicationQuit();
            // Analytics is told of the quit before the lifetime that owns the RPC client is ended.
            _connectionManagerLifetimeDefinition.Terminate();
        }

        private void ProcessConnectionClosed(bool a)
        {
            StopConnectionCoroutine();
        }

        private void ProcessConnectionError(string reason)
        {
            StopConnectionCoroutine();
            if (ActiveWatcher == null)
            {
                return;
            }
            try
            {
                ActiveWatcher.ConnectionFail(ErrorMessageId.ConnectionLost);
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogException(e);
            }
        }

        private void ProcessNewPingPongTime()
        {
            if (ActiveWatcher != null)
            {
                try
                {
                }
                catch (Exception e)
                {
                    UnityEngine.Debug.LogException(e);
                }
            }
        }

        [Conditional("NO_UNITY_EDITOR")]
        void Update()
        {
            // Checks the RPC client's timeouts on every frame once Awake has created it.
            if(_rpcClient != null)
            {
                _rpcClient.CheckTimeouts();
            }
        }

        /// <summary>
        /// Polls once per frame until the carrier network or LAN is reachable, then reports
        /// ConnectionFinded(true) once and ends.
        /// </summary>
        IEnumerator PingConnection()
        {
            while (!IsNetworkReachable())
            {
                yield return null;
            }
            ConnectionFinded(true);
        }

        private IEnumerator ConnectAsync()
        {
            // Ends any connection lifetime still left from an earlier attempt before
            // MakeConnection defines a new one.
            if (_connectionLifetimeDefinition != null)
            {
                _connectionLifetimeDefinition.Terminate();
                _connectionLifetimeDefinition = null;
            }

            FBService.Instance.Init(Game.Lifetime);

            SetStatus(I2.Loc.ScriptLocalization.Get(_ssReachingServer));
            SetProgress(0.1f);
            // An unreachable network calls ConnectionFail, which stops this coroutine through
            // StopConnectionCoroutine and ends the sequence here; the later failure callbacks end
            // it the same way.
            yield return CheckNetworkReachability().Wait();


            MakeConnection();

            SetStatus(I2.Loc.ScriptLocalization.Get(_ssLoginIn));
			
            SetProgress(0.2f);
            yield return null;

            // The provider was given LoginFailed and Redirect in Connect, so a refused login or a
            // redirect reaches the watcher from inside this step.
            yield return _loginProvider.Register().Wait();

            SetProgress(0.5f);
            yield return null;


            // Runs before any game data loads, and may wait here for the user for as long as the
            // watcher takes.
            yield return LicenseAgreementUpdate().Wait();

            SetProgress(0.55f);
            yield return null;

            // Loads the local data before GdIsAbsolete compares the server's version with the one
            // from ExternalDataLoader.
            Game.ExternalDataLoader.LoadGD();
            SetProgress(0.57f);
            yield return null;

            // Progress goes 0.57, 0.7, 0.75 when data is downloaded and jumps from 0.57 straight
            // to 0.75 when it is current.
            if (GdIsAbsolete)
            {
                yield return DownloadGameData().Wait();
                SetProgress(0.7f);
                yield return null;
            }


            yield return LoadGameData().Wait();
            SetProgress(0.75f);
            yield return null;

            // The callback starts analytics under the player's user id once the full state has
            // arrived.
            yield return LoadPlayerState((state) =>
			{
				AnalyticsContext.Init(state.UserInfo.UserId.Id.ToString());
			}).Wait();

            SetProgress(0.85f);
            SetStatus(I2.Loc.ScriptLocalization.Get(_ssEnterTheCity));
            yield return null;

            InitSDKServices();

            yield return null;
            ConnectionDone();
        }

        /// <summary>
        /// Started only after the player state is loaded: IAP on every platform, Google Play only
        /// on Android, GameCenter only on iPhone, then a request for the advertising identifier.
        /// </summary>
        private void InitSDKServices()
        {
            DorneroAnalytics.LogUserInfo();

            // IAP
            IAP.IAPService.Instance.Init();

            if (Application.platform == RuntimePlatform.Android)
            {
                // GooglePlay
                GooglePlayService.Instance.Init(Game.Lifetime); 
            }

            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                // GameCenter
                GameCenterService.Instance.Init(Game.Lifetime);
            }
            PlayerPrefs.Save();
            
            // A false return means the request was not made, so only the NA_RequestAdvertisingId
            // event is logged; otherwise the callback logs the connected event with the
            // identifier, or an empty string, and adds a failure event when an error text comes
            // back.
            if (!Application.RequestAdvertisingIdentifierAsync(delegate (string advertisingId, bool trackingEnabled, string error)
            {
                AnalyticsContext.LogServerConnectedEvent(advertisingId ?? string.Empty);
                if (!string.IsNullOrEmpty(error))
                {
                    AnalyticsContext.LogEventOnly("Fail_RequestAdvertisingId", new Dictionary<string, object>
                    {
                        { "advertisingId", advertisingId },
                        { "trackingEnabled", trackingEnabled },
                        { "error", error }
                    }, typeof(PrireVoAnalyticsStrategy));
                }
            }))
            {
                AnalyticsContext.LogEventOnly("NA_RequestAdvertisingId", null, typeof(PrireVoAnalyticsStrategy));
            }
        }

        /// <summary>
        /// For a Facebook social id this waits frame by frame until FBService has a non-empty
        /// access token, and never finishes if none arrives; for any other id it ends at once.
        /// </summary>
        IEnumerator WaitFacebookInitialize()
        {
            if (PrireVo.WebGL.SocialIdEx.IsFb(PrireVo.WebGL.IFrameParameters.SocialId))
            {
                while (string.IsNullOrEmpty(FBService.Instance.CurrentAccessToken))
                {
                    yield return null;
                }
            }
        }

        private IEnumerator CheckNetworkReachability()
        {
            // Waits one frame before reading reachability.
            yield return null;
            if (!IsNetworkReachable())
            {
                ConnectionFail(ErrorMessageId.NoInternetConnection);
            }
        }

        private bool IsNetworkReachable()
        {
            // Only the carrier network and the local network count; NotReachable and any other
            // value return false.
            switch (Application.internetReachability)
            {
                case NetworkReachability.ReachableViaCarrierDataNetwork:
                case NetworkReachability.ReachableViaLocalAreaNetwork:
                    return true;
                default:
                    return false;
            }
        }

        private void MakeConnection()
        {
            // The connection lifetime is a child of the manager lifetime, so quitting the
            // application also ends it.
            _connectionLifetimeDefinition = Lifetimes.Define(_connectionManagerLifetimeDefinition.Lifetime, "Connection");

            // A stored redirect target wins over the configured host and is cleared before use, so
            // it serves one attempt only and later attempts return to ServerHostname.
            if (!StringUtil.IsNullOrEmpty(RedirectServerHost))
            {
                var host = RedirectServerHost; 
                RedirectServerHost = null;
                _rpcClient.Connect(_connectionLifetimeDefinition.Lifetime, host);
            }               
            else
            {
                _rpcClient.Connect(_connectionLifetimeDefinition.Lifetime, GetHostPort(ServerHostname, ServerPort));
            }
        }

        /// <summary>
        /// Host "srv" with port "443" gives "srv:443"; "srv:8080" already holds a colon and is
        /// returned unchanged, and a null or empty host comes back as it is.
        /// </summary>
        private string GetHostPort(string host, string port)
        {
            if (StringUtil.IsNullOrEmpty(host))
            {
                return host;
            }

            if (host.Contains(":"))
            {
                return host;
            }

            return host + ':' + port;
        }

        private IEnumerator LicenseAgreementUpdate()
        {
            // Asks the user only when the current version differs from the last one approved, and
            // skips the question when no watcher is set.
            if (LicenseAgreement.Current != LicenseAgreement.LastApprovedByUser)
            {
                if (ActiveWatcher == null)
                {
                    yield break;
                }

                // Wrapping the answer in BoolAck makes even a refusal non-null, so the loop below
                // ends on any answer and only a task that never resolves keeps it waiting.
                BoolAck result = null;
                ActiveWatcher.LicenseAgreementUpdate(LicenseAgreement).Then(
                    response => result = new BoolAck(response)).Wait();
                while (result == null)
                {
                    yield return null;
                }
            }
        }

        private IEnumerator DownloadGameData()
        {
            // WebGL builds and servers without a data URL fetch the data over RPC; everything else
            // downloads it from GdUrl.
            if (Application.platform == RuntimePlatform.WebGLPlayer || string.IsNullOrEmpty(Game.ServerInfo.GdUrl))
            {
                yield return Game.Rpc.GetCurrentGD(Void.Instance).Then(data =>
                {
                    try
                    {
                        // A save failure is logged and reported as a lost connection, which stops
                        // the sequence.
                        Game.ExternalDataLoader.SaveGD(data.Bytes);
                    }
                    catch (Exception e)
                    {
                        Debug.LogError(I2.Loc.ScriptLocalization.Error + ", " + e.Message);
                        ConnectionFail(ErrorMessageId.ConnectionLost);
                    }
                }).Wait();
            }
            else
            {
                var www = new WWW(Game.ServerInfo.GdUrl);
                try
                {
                    yield return www;
                    // Data is saved only when the download has no error; otherwise nothing is
                    // saved and the sequence carries on.
                    if (string.IsNullOrEmpty(www.error))
                    {
                        Game.ExternalDataLoader.SaveGD(www.bytes);
                    }
                }
                finally
                {
                    // Disposes the download once the yield returns or an exception escapes.
                    www.Dispose();
                }
            }
        }

        /// <summary>
        /// Loads synchronously and returns an already-resolved task so it fits the same
        /// yield-and-Wait pattern as the other steps; a load exception is reported as a lost
        /// connection.
        /// </summary>
        private UnityTools.Threading.IUnityTask LoadGameData()
        {
            try
            {
                Game.LoadGameData(Game.ExternalDataLoader);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                ConnectionFail(ErrorMessageId.ConnectionLost);
            }
            return new UnityTools.Threading.UnityTaskWebGL(null).Resolve(null);
        }

        private UnityTools.Threading.IUnityTask LoadPlayerState(Action<UserFullState> callBack)
        {
            // Round-trip ticks are measured around the state request to correct the server time.
            var startTicks = DateTime.Now.Ticks;
            return Game.Rpc.GetFullState(Void.Instance).Then(
                state =>
                {
                    var endTicks = DateTime.Now.Ticks;
                    // Half the round trip is added to the server time: start 1000 and end 1600
                    // ticks add 300 to state.ServerTime.
                    Game.Internal.TimeSource = new BelneVo.Flibustiers.Common.ResourceSystem.TimeSource(state.ServerTime + (endTicks - startTicks)/2);

                    try
                    {
                        // A failing callback is only logged, so a fault in analytics setup does
                        // not block loading the state.
                        callBack(state);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }

                    try
                    {
                        // A failed state load, unlike the callback, ends the sequence as a lost
                        // connection.
                        Game.State.Load(state);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                        ConnectionFail(ErrorMessageId.ConnectionLost);
                    }
                },
                ex =>
                {
                    // A failed state request ends the sequence as a lost connection.
                    Debug.LogException(ex);
                    ConnectionFail(ErrorMessageId.ConnectionLost);
                });
        }

        private void SetStatus(string status)
        {
            // Status, progress and the other reports are optional: with no watcher they are
            // dropped, and a watcher exception is only logged so it cannot break the coroutine.
            if (ActiveWatcher == null)
            {
                return;
            }
            try
            {
                ActiveWatcher.SetStatus(status);
            }
            catch (Exception e)
            {
                Debug.LogException(e);                
            }
        }

        private void LoginFailed(LoginResponse response)
        {
            // The sequence stops before the watcher is told, so a watcher that calls Connect again
            // starts from a clean state.
            StopConnectionCoroutine();
            if (ActiveWatcher == null)
            {
                return;
            }
            try
            {
                ActiveWatcher.LoginFailed(response);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        private void ConnectionFail(ErrorMessageId reason)
        {
            StopConnectionCoroutine();
            if (ActiveWatcher == null)
            {
                return;
            }
            try
            {
                ActiveWatcher.ConnectionFail(reason);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        /// <summary>
        /// Unlike the failure callbacks, this one leaves the connection coroutine running.
        /// </summary>
        private void ConnectionFinded(bool needReconnect)
        {
            if (ActiveWatcher == null)
            {
                return;
            }
            try
            {
                ActiveWatcher.ConnectionFinded(needReconnect);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        private void Redirect(string host)
        {
            // The host is stored before stopping, so the next Connect opens its connection to it
            // through MakeConnection.
            RedirectServerHost = host;
            StopConnectionCoroutine();
            if (ActiveWatcher == null)
            {
                return;
            }
            try
            {
                ActiveWatcher.Redirect();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        private void SetProgress(float progress)
        {
            if (ActiveWatcher == null)
            {
                return;
            }
            try
            {
                ActiveWatcher.SetProgres(progress);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        private void ConnectionDone()
        {
            if (ActiveWatcher == null)
            {
                return;
            }
            try
            {
                ActiveWatcher.ConnectionDone();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        /// <summary>
        /// Adds a Force Close entry to the component's context menu in the Unity editor that closes
        /// the RPC connection by hand.
        /// </summary>
        [ContextMenu("Force Close")]
        void CloseConnectionEditor()
        {
            if (_rpcClient != null)
            {
                _rpcClient.ForceClose();
            }
        }

        /// <summary>
        /// Receives every report this manager and its login provider send; set ActiveWatcher to an
        /// implementation before calling Connect.
        /// </summary>
        public interface IWatcher
        {
            void SetStatus(string status);
            void ConnectionFail(ErrorMessageId reason);
            void ConnectionFinded(bool needReconnect);
            void LoginFailed(LoginResponse response);
            void Redirect();
            void SetProgres(float progress);
            void ConnectionDone();
            void ConnectionLost();
            void SetPingPongTime(int sevonds);
            /// <summary>
            /// The bool it resolves to is the user's answer that LicenseAgreementUpdate waits for.
            /// </summary>
            UnityTools.Threading.UnityTask<bool> LicenseAgreementUpdate(LicenseAgreementVersion license);
        }
    }
}
