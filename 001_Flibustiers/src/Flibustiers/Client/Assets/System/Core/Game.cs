/*
 * Acts as the game's single static hub: one MonoBehaviour instance, stored in _ref, owns the
 * shared managers and exposes them through static properties. Awake builds the long-lived
 * services, which are the dispatcher, coroutine provider, bundle and resource managers, settings,
 * FPS and audio. It then calls Init, which ties the per-session objects (update and pause signals,
 * player state, timers, tutorial) to one lifetime. RestartGame ends that lifetime through CleanUp,
 * loads the login scene and calls Init again, so session objects are rebuilt while the long-lived
 * ones stay. OnApplicationPause uses the pause time, a flag and a cookie counter to decide whether
 * returning from background restarts the game.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using AsyncBundles;
using Flibustiers.Client.Assets.Map;
using Flibustiers.Client.Assets.System.Core.GameLogic;
using Flibustiers.Client.Assets.System.Core.ResourceSystem;
using Flibustiers.Client.Assets.System.Core.Settings;
using Flibustiers.Client.Assets.System.Core.Timers;
using Flibustiers.Client.Assets.System.Scripts.Components.State;
using Flibustiers.Client.Assets.System.Scripts.Components.Tutorial;
using Flibustiers.Client.Assets.System.Scripts.Core;
using Flibustiers.Client.Assets.System.Scripts.Core.ResourceSystem;
using Flibustiers.Client.System.Audio;
using Flibustiers.Client.System.Scripts;
using Flibustiers.Client.System.Scripts.Components;
using Flibustiers.Client.System.Scripts.RPC;
using BelneVo.Flibustiers.Client.Api;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.GD;
using BelneVo.Flibustiers.Common.RequirementsSystem;
using BelneVo.Flibustiers.Common.ResourceSystem;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityTools.Threading;
using Utils;
using Utils.Storage;
using Utils.Tools;
using LogType = UnityEngine.LogType;
using Random = System.Random;
using Void = BelneVo.Flibustiers.Common.Api.Void;

namespace Flibustiers.Client.Assets.System.Core {
    public class Game : MonoBehaviour {
        #region Fields

        /// <summary>
        /// Set when the app goes to background; on resume it is subtracted from the current time to
        /// get how long the app was away.
        /// </summary>
        DateTime _pauseTime;
        /// <summary>
        /// Set in Awake so that the first resume after startup is ignored by OnApplicationPause.
        /// </summary>
        bool _isFirstLoad;
        /// <summary>
        /// Count of live DNROPCookie objects; a long pause triggers a restart only while this is
        /// zero.
        /// </summary>
        int _doNotReloadCookie;

        public static bool IsDebug {
            get {
                return false;
            }
        }

        /// <summary>
        /// Assigned in Awake; the static Run helpers start coroutines on it, so they work only
        /// after Awake has run.
        /// </summary>
        static Game _ref;
        static bool _initDone;

        public static bool IsPCVersion { get; set; }

        [DefaultValue(false)]
        public static bool IsPreloading { get; private set; }

        [DefaultValue(HudKind.Mobile)]
        public static HudKind DebugHudKind { get; set; }

        static LifetimeDefinition _lifetimeDefinition;

        static NetLogs _netLogs;
        /// <summary>
        /// Created on first read and kept for the rest of the process, across restarts.
        /// </summary>
        public static NetLogs NetLogs {
            get { return _netLogs ?? (_netLogs = new NetLogs(1000)); }
        }

        public static ActionTimeline Timeline { get; private set; }

        public static bool InitDone => _initDone;

        /// <summary>
        /// Returns the current session's lifetime, which Init replaces; anything bound to it ends
        /// at the next CleanUp or on quit.
        /// </summary>
        public static Lifetime Lifetime {
            get { return _lifetimeDefinition.Lifetime; }
        }

        static ConnectionManager _connectionManager;
        public static ConnectionManager ConnectionManager {
            get { return _connectionManager; }
        }

        public static RpcClient2 Rpc {
            // Null until a ConnectionManager has been found among this object's children in Awake.
            get { return _connectionManager != null ? _connectionManager.RpcClient : null; }
        }

        static ServerInfo _serverInfo = new ServerInfo();
        public static ServerInfo ServerInfo {
            get {
                return _serverInfo;
            }
        }

        static StateManager _manager;
        static GameDataStorage _data;
        static PlayerState _state;
        static StorageManager _storageManager;
        static TimerManager _timers;
        static TimeSource _timeSource;
        static RequirementsManager _requirementsManager;
        static SettingsManager _settingsManager;
        static UIRoot _ui;
        static CityRoot _cityRoot;
        static LoginRoot _loginRoot;
        static TutorialManager _tutorialManager;
        static AudioManager _audioManager;

        public static PlayerState State {
            get {
                return _state;
            }
        }

        // Shortcuts to the player state's parts, as some screens read them.
        public static ClientInventory Inventory => _state.Inventory;
        public static UserInfoCropped StartUserInfo => _state.StartUserInfo;
        public static EventsCalendarManager EventsCalendarManager => _state.EventsCalendarManager;
        public static ClientClanWarsManager ClanWarsManager => _state.ClanWarsManager;
        public static ClientBoostsBag BoostsBag => _state.BoostsBag;

        public static GameDataStorage Data {
            get {
                return _data;
            }
        }

        public static TimerManager Timers {
            get {
                return _timers;
            }
        }

        public static TimeSource TimeSource {
            get {
                return _timeSource;
            }
        }

        public static RequirementsManager RequirementsManager {
            get {
                return _requirementsManager;
            }
        }

        public static SettingsManager Settings {
            get {
                return _settingsManager;
            }
        }

        public static StateManager Manager {
            get {
                return _manager;
            }
        }

        public static LoginRoot LoginRoot {
            get {
                return _loginRoot;
            }
        }
        
        public static CityRoot CityRoot {
            get {
                return _cityRoot;
            }
        }

        public static UIRoot UI {
            get {
                return _ui;
            }
        }

        public static IClientExternalDataLoader ExternalDataLoader { get; private set; }

        public static GameState PreferredFirstState { get; set; }
        
        /// <summary>
        /// Write-only hooks through which other code registers the shared instances that the
        /// matching public getters of Game return.
        /// </summary>
        internal static class Internal {

            public static TimeSource TimeSource {
                set {
                    _timeSource = value;
                }
            }

            public static RequirementsManager RequirementsManager {
                set {
                    _requirementsManager = value;
                }
            }

            public static UIRoot UI {
                set {
                    _ui = value;
                }
            }
            
            public static LoginRoot LoginState {
                set {
                    _loginRoot = value;
                }
            }
            
            public static CityRoot City {
                set {
                    _cityRoot = value;
                }
            }

            public static MapRoot Map {
                set {
                    _mapRoot = value;
                }
            }

            public static KingdomsMapRoot Kingdoms {
                set {
                    _kingdomsMapRoot = value;
                }
            }

            public static HudController Hud {
                set {
                    _hudController = value;
                }
            }
        }

        public static AudioManager Audio {
            get {
                return _audioManager;
            }
        }

        public static Game Root {
            get {
                return _ref;
            }
        }

        static MapRoot _mapRoot;

        public static MapRoot MapRoot {
            get {
                // Creates the root through RootBase.CreateRoot on first read if none was
                // registered, so reading this property never returns null unless creation does.
                return _mapRoot = _mapRoot ?? RootBase.CreateRoot<MapRoot>(nameof(MapRoot));
            }
        }

        static KingdomsMapRoot _kingdomsMapRoot;
        public static KingdomsMapRoot KingdomsMapRoot => _kingdomsMapRoot = _kingdomsMapRoot ?? RootBase.CreateRoot<KingdomsMapRoot>(nameof(KingdomsMapRoot));

        public static TutorialManager TutorialManager => _tutorialManager;

        private static IDispatcher _dispatcher;
        public static IDispatcher Dispatcher => _dispatcher;

        private static ICoroutineProvider _coroutineProvider;
        public static ICoroutineProvider CoroutineProvider => _coroutineProvider; 

        private static ResourceManager _resourceManager;

        public static ResourceManager ResourceManager => _resourceManager;

        static bool _onPause;
        public static bool OnPause {
            get { return _onPause; }
        }

        public static bool ShouldRestartGameAfterPause { get; set; }

        private static GameAsyncResourcesProvider _resourceProvider;
        public static GameAsyncResourcesProvider ResourceProvider => _resourceProvider;

        private static HudController _hudController;

        /// <summary>
        /// Seconds, compared with TotalSeconds of the time spent in background.
        /// </summary>
        private int _maxPauseTime = 180; //3 min
        
        static Signal _onUpdate;

        public static HudController HudController {
            get { return _hudController; }
        }
        
        private static AsyncBundleManager _asyncBundleManager;

        public AsyncBundleManager AsyncBundleManager => _asyncBundleManager;

        static FPSManager _fpsManager;
        public static FPSManager FpsManager => _fpsManager;

        public ErrorMessageId LastError { get; set; }
        /// <summary>
        /// Built on first access and bound to the session lifetime current at that moment, with the
        /// persistent data path as its storage location.
        /// </summary>
        public static StorageManager Storage => _storageManager = _storageManager ?? new StorageManager(Application.persistentDataPath, _lifetimeDefinition.Lifetime,
                      UnityDispatcher.Instance, Debug.unityLogger);


        /// <summary>
        /// Recreated by each Init on the new session lifetime, so listeners added before a restart
        /// are not carried over.
        /// </summary>
        public static Signal<bool> _onApplicationPause;

        /// <summary>
        /// A non-null LoginRoot wins even if inactive; the other roots count only while active in
        /// the hierarchy. Reading MapRoot and KingdomsMapRoot here goes through their lazy getters
        /// and may create them.
        /// </summary>
        public static RootBase CurrentRoot {
            get {
                if (LoginRoot != null) return LoginRoot;
                if (CityRoot != null && CityRoot.gameObject.activeInHierarchy) return CityRoot;
                if (MapRoot != null && MapRoot.gameObject.activeInHierarchy) return MapRoot;
                if (KingdomsMapRoot != null && KingdomsMapRoot.gameObject.activeInHierarchy) return KingdomsMapRoot;
                return null;
            }
        }
        
        public static string InternalPlayerId {
            get {
                // Fallback returned when PlayerPrefs holds no user id under the settings key.
                var playerId = "NRY";
                if (PlayerPrefs.HasKey(SettingsHelper.UserIdParamKey)) {
                    playerId = PlayerPrefs.GetString(SettingsHelper.UserIdParamKey);
                }

                return playerId;
            }
        }

        /// <summary>
        /// Keeps the game from restarting after a long pause while alive: the constructor
        /// increments the owner's counter and the first Dispose decrements it. Later Dispose calls
        /// do nothing, so the count cannot go below what live cookies account for.
        /// </summary>
        class DNROPCookie : IDisposable {
            readonly Game _game;
            bool _disposed;
             
            public DNROPCookie(Game game) {
                _game = game;
                ++_game._doNotReloadCookie;
            }

            public void Dispose() {
                if (!_disposed) {
                    --_game._doNotReloadCookie;
                    _disposed = true;
                }
            }
        }

        #endregion
        

        #region Public

        /// <summary>
        /// Starts the routine on the Game instance, so it stops if that object is destroyed.
        /// </summary>
        public static Coroutine Run(IEnumerator routine) {
            return _ref.StartCoroutine(routine);
        }

        /// <summary>
        /// Stops the coroutine when the given lifetime terminates; a routine that finished before
        /// StartCoroutine returned produces no handle and registers nothing.
        /// </summary>
        public static void Run(Lifetime lifetime, IEnumerator routine) {
            var coroutine = _ref.StartCoroutine(routine);
            if (coroutine != null)
                lifetime.AddAction(() => { _ref.StopCoroutine(coroutine); });
        }


        /// <summary>
        /// Disposing the returned object stops the coroutine; calling it again just repeats
        /// StopCoroutine.
        /// </summary>
        public static IDisposable RunCoroutine(IEnumerator routine) {
            var coroutine = _ref.StartCoroutine(routine);
            return new DisposableAction(() =>
            {
                if (coroutine != null)
                {
                    _ref.StopCoroutine(coroutine);
                }
            });
        }

        /// <summary>
        /// If the storage constructor throws, the error is logged and _data keeps its previous
        /// value, which is null before the first successful load.
        /// </summary>
        public static void LoadGameData(IClientExternalDataLoader data) {
            try {
                _data = new GameDataStorage(data);
            }
            catch (Exception e) {
                Debug.LogError(e.Message + e.StackTrace);
            }
        }

        public static void InitServetInfo(ServerVersion response) {
            _serverInfo.Init(response);
        }

        public static void SetInitDone() {
            _initDone = true;
        }

        public IDisposable DoNotReloadOnAppPauseCookie() {
            return new DNROPCookie(this);
        }

        public void BeginGame() {
            Audio.PlayMain(AudioId.WarTheme);
        }

        /// <summary>
        /// Marks preloading first so that pause events during the restart are ignored. CleanUp runs
        /// only while the old lifetime is still alive, because terminating twice is not wanted.
        /// </summary>
        public void RestartGame() {
            IsPreloading = true;
            #region Clean up

            if (!_lifetimeDefinition.IsTerminated) {
                CleanUp();
            }

            #endregion

            SceneManager.LoadScene("Scene_Login");

            // Init rebuilds the session objects right after the scene load is requested; Unity
            // performs the LoadScene switch on the next frame.
            Init();
        }

        /// <summary>
        /// Subscribes to the current session's signal; after a restart the signal is new, so
        /// callers must subscribe again.
        /// </summary>
        public void SubscribeOnUpdate(Lifetime lifetime, Action listener) {
            _onUpdate.Subscribe(lifetime, listener);
        }

        public static void SubscribeOnApplicationPause(Lifetime lifetime, Action<bool> listener)
        {
            _onApplicationPause.Subscribe(lifetime, listener);
        }

        /// <summary>
        /// The coroutine is stopped when either the game's session lifetime or the given lifetime
        /// ends, because the action is added to their intersection.
        /// </summary>
        public void StartCoroutine(Lifetime lifetime, IEnumerator enumerator) {
            var coroutine = StartCoroutine(enumerator);
            if (coroutine != null) {
                var l = Lifetimes.CreateIntersection(Lifetime, lifetime).Lifetime;
                l.AddAction(() => { StopCoroutine(coroutine); });
            }
        }

        /// <summary>
        /// Pause listeners are notified before any restart decision, for both pause and resume.
        /// </summary>
        public void OnApplicationPause(bool pause) {
            Debug.Log($"OnApplicationPause: pause = {pause}, time = {(DateTime.Now - _pauseTime).TotalSeconds}, cookie = {_doNotReloadCookie}, ShouldRestartGameAfterPause = {ShouldRestartGameAfterPause}");
            _onPause = pause;
            
            if (_onApplicationPause != null) _onApplicationPause.Fire(pause);

            if (pause) {
                // Cleared on every pause, so only a request made while the app is in background
                // forces a restart on the next resume.
                ShouldRestartGameAfterPause = false;
                _pauseTime = DateTime.Now;
                // Writes pending PlayerPrefs to disk while the app is going to background.
                PlayerPrefs.Save();
                
                if (IsPreloading || _lifetimeDefinition == null || _lifetimeDefinition.IsTerminated)
                    return;
            }
            else {
                // The first resume after Awake is skipped, whatever the pause length.
                if (_isFirstLoad) {
                    _isFirstLoad = false;
                    return;
                }

                if (IsPreloading || _lifetimeDefinition == null || _lifetimeDefinition.IsTerminated)
                    return;

                var timeSpan = DateTime.Now - _pauseTime;
                // Because && binds before ||, the flag forces a restart even while a cookie is
                // held. Otherwise a restart needs more than 180 seconds away and no cookie: 200 s
                // with cookie count 0 restarts, 200 s with count 1 does not, and 100 s does not.
                if (ShouldRestartGameAfterPause || timeSpan.TotalSeconds > _maxPauseTime && _doNotReloadCookie == 0) {
                    LastError = 0;
                    ((UnityDispatcher) _dispatcher).ClearActionQueue();
                    RestartGame();
                }
            }
        }

        #endregion

        #region Unity events

        /// <summary>
        /// Order matters. _ref and the dispatcher must exist before anything starts coroutines.
        /// _manager and _resourceProvider must be assigned before ClearCacheIfNeeded uses them, and
        /// Init must run before Update or CleanUp touch session objects.
        /// </summary>
        void Awake() {
            SetAppVersion();

            SetStartupLanguage();

            Application.runInBackground = true;
            Application.backgroundLoadingPriority = ThreadPriority.Low;
            Screen.sleepTimeout = SleepTimeout.NeverSleep;

            // Kept across scene loads, including the login scene load in RestartGame, so the
            // dispatcher outlives sessions.
            var gameObject = new GameObject("UnityDispatcher");
            _dispatcher = gameObject.AddComponent<UnityDispatcher>();
            DontDestroyOnLoad(gameObject);
            
            _coroutineProvider = new CoroutineProvider(this);
            _ref = this;

            _isFirstLoad = true;

            _manager = GetComponentInChildren<StateManager>();

            // Bundle, resource and async resource managers are bound to the eternal lifetime, so
            // CleanUp does not terminate them.
            _asyncBundleManager = new AsyncBundleManager(EternalLifetime.Instance, CoroutineProvider);

            _resourceManager = new ResourceManager(CoroutineProvider);

            #region Preload round animation

            _resourceProvider = new GameAsyncResourcesProvider(EternalLifetime.Instance, AsyncBundleManager, CoroutineProvider, Dispatcher);

            #endregion

            ClearCacheIfNeeded();

            Init();
            InitFbWebGL();

            Timeline = new ActionTimeline(20);
            ExternalDataLoader = new ClientInternalDataLoader();

            
            _settingsManager = new SettingsManager(EternalLifetime.Instance);

            _fpsManager = new FPSManager(EternalLifetime.Instance);
            
            _audioManager = GetComponentInChildren<AudioManager>();

            _connectionManager = GetComponentInChildren<ConnectionManager>();
        }

        void Start() {
            PreinitializeSerializer();
        }

        /// <summary>
        /// Serializes Void.Instance into a memory stream and reads it back once at startup. Any
        /// exception is logged rather than thrown, so Start continues.
        /// </summary>
        private void PreinitializeSerializer() {
            try {
                var v = Void.Instance;
                if (OurSerializer.CanSerialize(v.GetType()))
                {
                    if (IsDebug) {
                        Debug.Log("### PreinitializeSerializer  test serialize");
                    }

                    using (var stream = new global::System.IO.MemoryStream()) {
                        OurSerializer.Serialize<Void>(stream, v);
                        stream.Position = 0;
                        OurSerializer.Deserialize<Void>(stream);
                    }
                }
            }
            catch (Exception e) {
                Debug.LogException(e);
            }
        }

        void SetStartupLanguage() {
        }

        /// <summary>
        /// A missing key reads as "0", so the first launch always clears. On any mismatch with the
        /// build version, the scene and bundle caches are cleared and the new version is saved, so
        /// this runs once per build change.
        /// </summary>
        void ClearCacheIfNeeded() {
            var clientVersion = PlayerPrefs.GetString("ClienVersion", "0");
            if (clientVersion != SettingsHelper.BuildVersion) {
                _manager.ClearSceneCache();
                _resourceProvider.ClearCache();

                PlayerPrefs.SetString("ClienVersion", SettingsHelper.BuildVersion);

                PlayerPrefs.Save();
            }
        }

        void SetAppVersion() {
            IsPCVersion = false;
        }

        void InitFbWebGL() {
        }
        
        /// <summary>
        /// Runs every frame: timeline actions first, then session update listeners, then FPS
        /// tracking.
        /// </summary>
        void Update() {
            Timeline.Update();
            _onUpdate.Fire();
            _fpsManager.Update();
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Defines a fresh child of the eternal lifetime and binds all per-session objects to it,
        /// so terminating that one lifetime ends them together. The plugin message handler is reset
        /// alongside.
        /// </summary>
        void Init() {
            _lifetimeDefinition = Lifetimes.Define(EternalLifetime.Instance, "Game");
            _onUpdate = new Signal(_lifetimeDefinition.Lifetime);
            _onApplicationPause = new Signal<bool>(_lifetimeDefinition.Lifetime);
            _state = new PlayerState(_lifetimeDefinition.Lifetime);
            _timers = new TimerManager(_lifetimeDefinition.Lifetime);
            _tutorialManager = new TutorialManager(_lifetimeDefinition.Lifetime);
            PluginMsgHandler.getInst().Reset();
        }

        IEnumerator PreloadScenesAndEnterTheCity() {
            // Waits one frame before the state manager switches to its first state.
            yield return null;
            Manager.SwitchToFirstState();
        }

        /// <summary>
        /// The active root is deactivated while the session lifetime is still alive. The lifetime
        /// is then terminated, and resources and the tutorial are released. A forced GC and
        /// Resources.UnloadUnusedAssets follow to free memory before the next session.
        /// </summary>
        void CleanUp() {
            Timeline.Clear();
            var cr = CurrentRoot;
            if (cr != null)
                cr.Deactivate();
            _lifetimeDefinition.Terminate();
            _resourceManager.Dispose();
            _tutorialManager?.Clear();
            _tutorialManager = null;
            _audioManager.StopMusic();

            GC.Collect();

            Resources.UnloadUnusedAssets();

            IsPreloading = false;
        }

        #endregion

        #region IDisposable implementation

        /// <summary>
        /// Ends the session lifetime on quit unless a restart or earlier call has already
        /// terminated it.
        /// </summary>
        void OnApplicationQuit() {
            if (!_lifetimeDefinition.IsTerminated) {
                _lifetimeDefinition.Terminate();
            }
        }

        #endregion
    }

}
