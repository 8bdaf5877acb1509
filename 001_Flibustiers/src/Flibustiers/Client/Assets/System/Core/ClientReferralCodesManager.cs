/*
 * Holds the player's referral program info and announces each replacement through a signal.
 * SetReferralInfo stores the server data and fires the signal, while UpdateReferralInfo fetches
 * fresh data over RPC and routes it through SetReferralInfo. The read-only properties read the
 * stored info, so SetReferralInfo must have run before they are used.
 */
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Utils;
using Void = BelneVo.Flibustiers.Common.Api.Void;

namespace Flibustiers.Client.Assets.System.Core
{
    public class ClientReferralCodesManager : AClientManager
    {
        private UserReferralProgramInfo _referralInfo;
        private Signal _onStateChanged;

        public bool HasEnteredCode => _referralInfo.HasEnteredCode;
        public string MyCode => _referralInfo.MyCode;
        public int CompletedReferrals => _referralInfo.CompletedReferralProgramsNumber;
        public int TotalReferrals => _referralInfo.MyCodeUsagesNumber;

        public ClientReferralCodesManager(Lifetime lifetime)
        {
            // The signal is bound to the same lifetime as the manager.
            _onStateChanged = new Signal(lifetime);
            _lifetime = lifetime;
        }

        public void ListernOnStateChanged(Lifetime lifetime, Action action)
        {
            _onStateChanged.Subscribe(lifetime, action);
        }

        public void SetReferralInfo(UserReferralProgramInfo info)
        {
            _referralInfo = info;
            _onStateChanged.Fire();
        }

        public void UpdateReferralInfo()
        {
            var task = Game.Rpc.GetUserReferralProgramInfo(Void.Instance);
            task.Then(info =>
            {
                SetReferralInfo(info);
            });
        }

        public UnityTools.Threading.IUnityTask<BoolAck> SendCode(string code)
        {
            var task = Game.Rpc.UseReferralCode(new ReferralCode { Code = code });
            // On a negative ack the server's error message id is shown. The stored info is not
            // refreshed here, and the task is returned so callers can react as well.
            return task.Then(ack =>
            {
                if (!ack.Result)
                    Game.UI.Manager.ShowError(ack.ErrorMessageId);
            });
        }        
    }
}
