/*
 * Login screen for choosing a server host, port and login token before connecting. Init loads the
 * values from the existing login token data or from the current server hostname with the default
 * port, and the preset buttons overwrite the host and rebind. The login methods write a new token
 * data object to the connection manager and then run the callback given to Init, which is the only
 * way the screen hands control back. OpenHistory opens a list of past logins that also ends in the
 * same callback.
 */
using System;
using Binding;
using Flibustiers.Client.Assets.System.Core.GameLogic;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using static Flibustiers.Client.Assets.System.Core.Game;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI.PopupComponents
{
    public class DebugLoginContent : PopupContent
    {
        [SerializeField] private DebugHudSelectorContent _hudSelector;

        /// <summary>
        /// Port used by every preset and by Init when no token data exists.
        /// </summary>
        private string _defaultPort = "443";
        private string _host = string.Empty;
        private string _port = string.Empty;
        private string _token = string.Empty;
        private Action _callback;

        /// <summary>
        /// Bound two-way, so text typed into the fields goes straight into the values Login later
        /// sends.
        /// </summary>
        [Bindable]
        public string SavedLoginHostname
        {
            get { return _host; }
            set { _host = value; }
        }

        [Bindable]
        public string SavedLoginPort
        {
            get { return _port; }
            set { _port = value; }
        }

        [Bindable]
        public string SavedLoginToken
        {
            get { return _token; }
            set { _token = value; }
        }

        [Bindable]
        public bool IsWebGLHost { get; set; }

        public void Init(Action callback)
        {
            _callback = callback;
            // The HUD selector is hidden each time the screen is initialised.
            _hudSelector.gameObject.SetActive(false);

            var token = ConnectionManager.LoginTokenData;
            if (token != null)
            {
                _host = token.Host;
                _port = token.Port;
                _token = token.Token;
            }
            else
            {
                _host = ConnectionManager.ServerHostname;
                _port = _defaultPort;
            }

            MakeBindReadyAndRebindAll();
        }

        public void ResetHost()
        {
            // Restores the hostname taken from the settings helper.
            SetServerHostName(SettingsHelper.ServerHostname);
        }

        public void SetServerAsStaging()
        {
            SetServerHostName("staging.game-server.example");
        }

        public void SetServerAsProduction()
        {
            SetServerHostName("login.game-server.example");
        }

        public void SetServerAsDev(string dev)
        {
            // An unknown or null argument falls through to the first dev host.
            switch (dev)
            {
                case "dev2":
                    SetServerHostName("dev2.game-server.example");
                    break;
                case "dev3":
                    SetServerHostName("dev3.game-server.example");
                    break;
                default:
                    SetServerHostName("dev1.game-server.example");
                    break;
            }
        }

        public void SetServerAsLocalhost()
        {
            SetServerHostName("localhost");
        }

        void SetServerHostName(string serverHostName)
        {
            // The connection manager gets the possibly prefixed host plus the default port, while
            // the bound field keeps the unprefixed name.
            ConnectionManager.ServerHostname = GetHost(serverHostName) + ":" + _defaultPort;
            _host = serverHostName;
            _port = _defaultPort;
            RebindAll();
        }

        string GetHost(string host)
        {
            if (IsWebGLHost && !string.IsNullOrEmpty(host) && host != "localhost" && !Char.IsDigit(host[0]))
            {
                return "wg" + host;
            }
            
            return host;
        }

        public void Login()
        {
            // Saves the host, port and token from the fields, then hands over to the caller.
            ConnectionManager.LoginTokenData = new TokenData
            {
                Host = _host,
                Port = _port,
                Token = _token
            };
            if (_callback != null)
            {
                _callback();
            }
        }

        public void LoginNew()
        {
            // Leaves Token out of the new token data, so this login proceeds without the token in
            // the field.
            ConnectionManager.LoginTokenData = new TokenData
            {
                Host = _host,
                Port = _port
            };
            if (_callback != null)
            {
                _callback();
            }
        }

        public void OpenHistory()
        {
            // The history list reports its choice back through OnLoginFromHistory.
            LoginRoot.OpenLoginHistory(OnLoginFromHistory);

        }

        private void OnLoginFromHistory(LoginHistoryData historyItem)
        {
            // The chosen history entry replaces the field values entirely, and the fields
            // themselves are not updated.
            ConnectionManager.LoginTokenData = new TokenData { Token = historyItem.Token, Host = historyItem.Host, Port = historyItem.Port};
            if (_callback != null)
            {
                _callback();
            }
        }

    }
}
