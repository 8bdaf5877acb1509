/*
 * Drives the login and loading screen: in debug builds it shows build and server info, it rotates
 * localized connection hints, and as the connection manager's active watcher it reports progress
 * and status and handles failures. Start creates a fresh popups object, then either shows an error
 * left from before the scene loaded, or loads bundle headers and opens the debug login or
 * connects. The connection manager then calls back through the watcher methods, and ConnectionDone
 * preloads scenes and enters the first game state. Dispose runs from OnDestroy and unregisters the
 * screen and stops the hints.
 */
using System;
using System.Collections;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Core.GameLogic;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI.PopupComponents;
using Flibustiers.Client.System.Core;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts.Analytics;
using Flibustiers.Client.System.Scripts.RPC;
using I2.Loc;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityTools.Threading;
using Object = UnityEngine.Object;

namespace Flibustiers.Client.System.Scripts.Components
{
    public class LoginRoot : RootBase, ConnectionManager.IWatcher
    {
        [SerializeField]
        private Canvas _canvas;
        
        [SerializeField]
        private Slider _loadingProgressBar;
        
        [SerializeField]
        private Text _versionText;
        
        [SerializeField]
        private Text _serverText;

        [SerializeField]
        private Text _statusString;

        [SerializeField]
        private Text _connectionProgressHint;

        private LoginPopups _loginPopups;

        private LoginPopups LoginPopups
        {
            get
            {
                return _loginPopups;
            }
        }
        
        /// <summary>
        /// Shows a random localized hint. It is scheduled on the game timeline and removed by
        /// StopHintsRoutine, so both must use this same delegate instance.
        /// </summary>
        private Action _setConnectionHintAction;

        public void OpenDebugLogin()
        {
            ShowDebugLoginWindow();
        }

        /// <summary>
        /// Toggles the history list: the popups are reset with the debug login shown, and the
        /// history reappears only if it was closed, so a second call closes it. Init runs only when
        /// the list opens.
        /// </summary>
        public void OpenLoginHistory(Action<LoginHistoryData> callback)
        {
            var openState = LoginPopups.LoginHistoryPopup.gameObject.activeSelf;
            LoginPopups.DisableAllPopups();
            LoginPopups.DebugLoginPopup.gameObject.SetActive(true);
            LoginPopups.LoginHistoryPopup.gameObject.SetActive(!openState);
            if (LoginPopups.LoginHistoryPopup.gameObject.activeSelf)
            {
                LoginPopups.LoginHistoryPopup.Init(callback);
            }
        }
        
        private void Awake()
        {
            if (Game.IsDebug)
            {
                _serverText.gameObject.SetActive(true);
                _versionText.gameObject.SetActive(true);
                _versionText.text = "version : " + SettingsHelper.BuildVersion;
                _serverText.text = "Server : " + Game.ConnectionManager.ServerHostname;
            }
            else
            {
                _serverText.gameObject.SetActive(false);
                _versionText.gameObject.SetActive(false);
            }

            // Registers this screen globally; Dispose clears it again.
            Game.Internal.LoginState = this ;

            _setConnectionHintAction = () =>
            {
                // Random.Range with ints excludes the upper bound, so keys
                // ConnectionProgressHint_1 through ConnectionProgressHint_15 are used.
                _connectionProgressHint.text = ScriptLocalization.Get(string.Format("ConnectionProgressHint_{0}", UnityEngine.Random.Range(1, 16) ));
            };
        }

        private IEnumerator Start()
        {
            Game.Audio.PlayMain(AudioId.WarTheme);
            
            // From here the connection manager reports status, progress and failures to this
            // screen.
            Game.ConnectionManager.ActiveWatcher = this;
            _loadingProgressBar.normalizedValue = 0.01f;

            // Removes the popups GameObjects of earlier instances along with their LoginPopups
            // scripts.
            foreach (var popups in FindObjectsOfType<LoginPopups>())
            {
                Destroy(popups.gameObject);
            }

            var loginPopupsPrefab = Resources.Load<GameObject>("UIPrefabs/Connection/LoginPopups");
           
            if (loginPopupsPrefab != null)
            {
                // Parented to the canvas with worldPositionStays false, so the prefab keeps its
                // local layout inside the canvas.
                var popupsObject = Instantiate(loginPopupsPrefab, _canvas.transform, false);
                if(popupsObject != null)
                {
                    _loginPopups = popupsObject.GetComponent<LoginPopups>();
                   // Each reconnect restarts the hint rotation, because showing a failure stops
                   // it.
                   _loginPopups.SetReconnectAction(() =>
                   {
                        Game.Timeline.AddAction(_setConnectionHintAction, 0, 4);
                    });
                }
            }
            
            // An error carried over from before this scene is shown instead of connecting. The
            // ping routine is started and the error is cleared, so it is not shown twice.
            if (Game.Root.LastError != ErrorMessageId.Empty)
            {
                ShowConnectionProblemWindow(Game.Root.LastError);
                
                Game.ConnectionManager.StartPingCoroutine();
                Game.Root.LastError = ErrorMessageId.Empty;

                yield break;
            }

            Game.Timeline.AddAction(_setConnectionHintAction, 0, 4);

            _statusString.text = ScriptLocalization.UnpackingResources;

            // Waits one frame so the status text is drawn before the bundle headers start loading.
            yield return null;
            
            // Wait(this) runs the asynchronous load on this component, and the callback mirrors
            // the load progress on the bar.
            yield return AssetRefUtil.BundleManager.LoadAllBundleHeadersAsync(delegate (float progress)
            {
                _loadingProgressBar.normalizedValue = progress;
            }).Wait(this);
               
            _statusString.text = string.Empty;
            
            var forceDebugWindow = false;
            // Shows the debug login instead of connecting when the settings ask for it; connecting
            // then starts from the debug popup.
            if (forceDebugWindow || Game.Settings.ShowDebugLoginWnd)
            {
                ShowDebugLoginWindow();
            }
            else
            {
                Game.ConnectionManager.Connect();
            }
        }

        private void OnDestroy()
        {
            Dispose();
        }

        public void Dispose()
        {
            Game.Internal.LoginState = null;
            StopHintsRoutine();
            
            // Clears the watcher only if no other screen has replaced this one in the meantime.
            if (Game.ConnectionManager.ActiveWatcher == this)
            {
                Game.ConnectionManager.ActiveWatcher = null;
            }
        }

        private void ShowDebugLoginWindow()
        {
            LoginPopups.DisableAllPopups();
            LoginPopups.PopupsTitle.text = "Debug login";
            LoginPopups.DebugLoginPopup.gameObject.SetActive(true);
            LoginPopups.gameObject.SetActive(true);
        }
        
        private void ShowConnectionProblemWindow(ErrorMessageId message)
        {
            // Hints stop before the error appears, so they don't keep changing under the popup.
            StopHintsRoutine();
            
            _statusString.text = ScriptLocalization.OnConnectionFailedKey;

            LoginPopups.PopupsTitle.text = ScriptLocalization.ServerError;
            LoginPopups.DisableAllPopups();
            LoginPopups.gameObject.SetActive(true);//включаем канвас, чтобы он стал на самый верх
            LoginPopups.LoginResponseContent.Open(message);
        }
        
        private void StopHintsRoutine()
        {
            Game.Timeline.RemoveAllActionOccurrences(_setConnectionHintAction);

            if (_connectionProgressHint != null)
            {
                _connectionProgressHint.text = string.Empty;
            }
        }
        
        /// <summary>
        /// Runs after ConnectionDone: it preloads scenes while feeding progress to the bar, logs to
        /// analytics, stops the hints and switches to the first game state.
        /// </summary>
        private IEnumerator PreloadScenesAndEnterTheCity()
        {
            yield return StartCoroutine(Game.Manager.PreloadScenes(delegate (float progress)
            {
                _loadingProgressBar.normalizedValue += progress;
            }));

            yield return null;

            AnalyticsContext.LogBundlesLoaded();
            
            StopHintsRoutine();
    
            //Загружаем сцену
            Game.Manager.SwitchToFirstState();
        }

        void ConnectionManager.IWatcher.SetStatus(string status)
        {
            _statusString.text = status;
        }

        void ConnectionManager.IWatcher.ConnectionFail(ErrorMessageId reason)
        {
            // While the app is paused the popup is skipped, and a restart is flagged for when it
            // resumes.
            if (Game.OnPause == false)
            {
                ShowConnectionProblemWindow(reason);
            }
            else
            {
                Game.ShouldRestartGameAfterPause = true;
            }

            // During maintenance the ping routine is started as well, whether or not the app is
            // paused.
            if (reason == ErrorMessageId.ServerMaintenance) 
            {
                Game.ConnectionManager.StartPingCoroutine();
            }
        }
        
        void ConnectionManager.IWatcher.ConnectionFinded(bool needReconnect)
        {
            // With needReconnect the popups are hidden, the reconnect action runs and a new
            // connection starts; otherwise the popups are only hidden.
            if (needReconnect)
            {
                LoginPopups.TryReconnect(LoginPopups.gameObject);
            }
            else
            {
                LoginPopups.HidePopups();
            }
        }

        void ConnectionManager.IWatcher.LoginFailed(LoginResponse response)
        {
            LoginPopups.gameObject.SetActive(true); //включаем канвас, чтобы он стал на самый верх
            LoginPopups.DisableAllPopups();
            LoginPopups.LoginResponseContent.Open(response);
            StopHintsRoutine();
        }

        /// <summary>
        /// Returns a task that resolves with the player's answer in the consent popup. Declining
        /// also quits the application, after the task is resolved.
        /// </summary>
        UnityTask<bool> ConnectionManager.IWatcher.LicenseAgreementUpdate(LicenseAgreementVersion license)
        {
            var task = new UnityTask<bool>(UnityDispatcher.Instance);
            
            LoginPopups.gameObject.SetActive(true); //включаем канвас, чтобы он стал на самый верх
            LoginPopups.DisableAllPopups();
            LoginPopups.LicenseConsentPopup.gameObject.SetActive(true);
            
            LoginPopups.LicenseConsentPopup.OpenForAction(license).Then(response =>
            {
                task.Resolve(response);
                LoginPopups.HidePopups();
                if (response == false)
                {
                    Application.Quit();
                }
            });
            
            return task;
        }
        
        void ConnectionManager.IWatcher.Redirect()
        {
            Game.ConnectionManager.Connect();
        }

        void ConnectionManager.IWatcher.SetProgres(float progress)
        {
            _loadingProgressBar.normalizedValue = progress;
        }
        
        void ConnectionManager.IWatcher.ConnectionDone()
        {
            StartCoroutine(PreloadScenesAndEnterTheCity());
        }
        
        /// <summary>
        /// Same pause rule as ConnectionFail: restart at once unless paused.
        /// </summary>
        void ConnectionManager.IWatcher.ConnectionLost()
        {
            if (Game.OnPause)
            {
                Game.ShouldRestartGameAfterPause = true;
            }
            else
            {
                Game.Root.RestartGame();
            }
        }

        void ConnectionManager.IWatcher.SetPingPongTime(int seconds)
        {
        }
    }
}
