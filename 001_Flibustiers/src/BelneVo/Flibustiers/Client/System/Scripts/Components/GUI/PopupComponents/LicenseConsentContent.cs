/*
 * Consent popup for a license agreement. Open stores the agreement version and creates a new task,
 * which OpenForAction and OnAction return to the caller. Agreeing sends the current version to the
 * server and resolves the task with the server's result, while going back resolves it with false.
 * The two link methods open the policy pages in a new browser tab on WebGL and through
 * Application.OpenURL on other platforms.
 */
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Core.GameLogic;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityTools.Threading;

namespace BelneVo.Flibustiers.Client.System.Scripts.Components.GUI.PopupComponents
{
    public class LicenseConsentContent : PopupContent
    {
        private LicenseAgreementVersion _data;
        private IUnityTask<bool> _onActionTask;

        /// <summary>
        /// JavaScript template for window.open with a _blank target; the link goes in at {0}.
        /// </summary>
        private string emptyUrl = "window.open(\"{0}\",\"_blank\")";

        private bool IsWebGlPlayer => Application.platform == RuntimePlatform.WebGLPlayer;

        /// <summary>
        /// This must run before any click handler, because it sets both _data and _onActionTask,
        /// and each call replaces the previous task.
        /// </summary>
        public override void Open(object data = null)
        {
            _data = data as LicenseAgreementVersion;

            _onActionTask = new UnityTask<bool>(UnityDispatcher.Instance);

            _title = I2.Loc.ScriptLocalization.Get("PrivacyConsentTitle");
        }

        public IUnityTask<bool> OpenForAction(object data = null)
        {
            Open(data);

            return _onActionTask;
        }


        public void OnAgreeClick()
        {
            var request = new ApproveLicenseAgreementRequest
            {
                Version = _data.Current
            };

            Game.Rpc.ApproveLicenseAgreement(request)
                .Then(response =>
                {
                    // The Finished check stops the task from being resolved twice, for example
                    // when back was pressed before the reply arrived.
                    if (!_onActionTask.Finished)
                    {
                        _onActionTask.Resolve(response.Result);
                    }
                });
        }

        public override void OnBackClick()
        {
            if (!_onActionTask.Finished)
            {
                _onActionTask.Resolve(false);
            }
        }


        public void OpenPrivacyPolicy()
        {
            if (IsWebGlPlayer)
            {
                Application.ExternalEval(string.Format(emptyUrl, SettingsHelper.PrivacyPolicyLink));
            }
            else
            {
                Application.OpenURL(SettingsHelper.PrivacyPolicyLink);
            }
        }

        public void OpenTermsOfUse()
        {
            if (IsWebGlPlayer)
            {
                Application.ExternalEval(string.Format(emptyUrl, SettingsHelper.TermsOfUseLink));
            }
            else
            {
                Application.OpenURL(SettingsHelper.TermsOfUseLink);
            }
        }

        public IUnityTask<bool> OnAction()
        {
            return _onActionTask;
        }
    }
}
