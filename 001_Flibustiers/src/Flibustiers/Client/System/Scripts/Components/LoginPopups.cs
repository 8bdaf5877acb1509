/*
 * Holds the login screen's popups (server response, licence consent, debug login and its history)
 * and exposes them to the screen that instantiates this object. Awake wires the debug login popup
 * so that confirming it hides everything and starts a connection, and it fades out the preloader.
 * Start shows the debug login button only in debug builds. Reconnecting goes through TryReconnect,
 * which runs the callback stored by SetReconnectAction before connecting again.
 */
using System;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI.PopupComponents;
using Flibustiers.Client.System.Scripts.Components.GUI.PopupComponents;
using BelneVo.Flibustiers.Client.System.Scripts.Components.GUI.PopupComponents;
using UnityEngine;
using UnityEngine.UI;

namespace Flibustiers.Client.System.Scripts.Components
{
    public class LoginPopups : MonoBehaviour
    {
        [Group("Popups")]
        [SerializeField]
        private Text _popupsTitle;
        [SerializeField]
        private LoginResponseContent _loginResponse;
        [SerializeField]
        private GameObject _debugLoginButton;
        [SerializeField]
        private LicenseConsentContent _licenseConsentPopup;
        
        [Header("DebugLogin")]
        [SerializeField]
        private DebugLoginContent _debugLoginPopup;
        [SerializeField]
        private DebugLoginHistoryContent _loginHistoryPopup;
        
        /// <summary>
        /// Must be set before TryReconnect is called, because it is invoked there directly; the
        /// login screen sets it right after instantiating this object.
        /// </summary>
        private Action _onReconnectAction;
        
        public LoginResponseContent LoginResponseContent
        {
            get { return _loginResponse; }
        }
        
        public Text PopupsTitle
        {
            get { return _popupsTitle; }
        }
        
        public GameObject DebugLoginButton
        {
            get { return _debugLoginButton; }
        }
        
        public DebugLoginContent DebugLoginPopup
        {
            get { return _debugLoginPopup; }
        }

        public DebugLoginHistoryContent LoginHistoryPopup
        {
            get { return _loginHistoryPopup; }
        }

        public LicenseConsentContent LicenseConsentPopup
        {
            get { return _licenseConsentPopup; }
        }

        private void Awake()
        {
            DebugLoginPopup.Init(() => 
            {
                DebugLoginPopup.gameObject.SetActive(false);
                gameObject.SetActive(false);
                Game.ConnectionManager.Connect();
            });

            Game.Manager.PreloaderFadeOut();
        }

        public void SetReconnectAction(Action onReconnectAction)
        {
            _onReconnectAction = onReconnectAction;
        }

        /// <summary>
        /// Hides this object and the given one (the login screen passes this same object), then
        /// runs the stored action before connecting again.
        /// </summary>
        public void TryReconnect(GameObject invoker)
        {
            gameObject.SetActive(false);
            invoker.SetActive(false);
           _onReconnectAction.Invoke();
            Game.ConnectionManager.Connect();
        }

        /// <summary>
        /// Deactivates only the four content popups. The root object keeps its active state, so
        /// callers activate it separately.
        /// </summary>
        public void DisableAllPopups()
        {
            DebugLoginPopup.gameObject.SetActive(false);
            LicenseConsentPopup.gameObject.SetActive(false);
            LoginHistoryPopup.gameObject.SetActive(false);
            LoginResponseContent.gameObject.SetActive(false);
        }
        
        public void HidePopups()
        {
            gameObject.SetActive(false);
        }

        private void Start()
        {
            var isDebug = Game.IsDebug;
            _debugLoginButton.SetActive(isDebug);
        }
    }
}
