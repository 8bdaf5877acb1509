/*
 * Drives the referral tab: it shows the player's own code, a progress bar across reward
 * checkpoints, and a panel for entering someone else's code. Bindable properties are computed on
 * demand from the referral manager, city state and game constants. The reward list must be loaded
 * in ActivateCore before any checkpoint or progress getter runs, because those getters index into
 * it. ActivateCore also subscribes to referral-state and city-cell changes for the tab's Lifetime,
 * rebinding everything on each change, and then asks the manager to refresh referral info.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Binding;
using Facebook.Unity;
using Flibustiers.Client.Assets.System.Core;
using I2.Loc;
using JetBrains.Annotations;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Shared;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
    public class ReferralTab : ATab
    {
        public enum EnterCodePanelState
        {
            CanEnterCode,
            CodeEntered,
            CodeEnteredEndReachedLevel,
            ToLateEnterCode
        }

        /// <summary>
        /// Reward checkpoints in data order; filled by ReadInfoFromGameData and read by the
        /// checkpoint labels, the progress bar and ShowRewardLoot.
        /// </summary>
        private List<ReferralReward> _rewardsList;

        [Bindable]
        private string CheckPoint1 => GetCheckPointDigit(0);

        [Bindable]
        private string CheckPoint2 => GetCheckPointDigit(1);

        [Bindable]
        private string CheckPoint3 => GetCheckPointDigit(2);

        [Bindable]
        private string CheckPoint4 => GetCheckPointDigit(3);

        [Bindable]
        private float ReferralProgress => GetReferralProgress();

        [Bindable]
        private bool ShareButtonIsEnable => false;

        private int TotalReferrals => Game.State.ReferralManager.TotalReferrals;

        private int CompletedReferrals => Game.State.ReferralManager.CompletedReferrals;

        [Bindable]
        private string ReferralProgressDescription
        {
            get
            {
                // With no referrals at all, a fixed "empty" text replaces the
                // completed/total/level format.
                if (TotalReferrals == 0)
                {
                    return ScriptLocalization.ReferralProgramProgressEmpty;
                }

                int reachedKingomLevel = Game.Data.GetGameConsts().ReferralRewardCitadelLevel;

                return string.Format(ScriptLocalization.ReferralProgramProgress_Desc, CompletedReferrals, TotalReferrals, reachedKingomLevel);
            }
        }

        [Bindable]
        private string MyCodeText => Game.State.ReferralManager.MyCode;

        [Bindable]
        private string EnterCodeDescription
        {
            get
            {
                int reachedKingomLevel = Game.Data.GetGameConsts().ReferralRewardCitadelLevel;
        
                return string.Format(ScriptLocalization.ReferralProgramCodeFieldFree_Desc, reachedKingomLevel);
            }
        }

        [Bindable]
        private string CanNotEnterCodeDescription
        {
            get
            {
                // CanEnterCode matches no case, so it falls through to an empty string; the entry
                // field is shown in that state instead.
                switch (CodePanelState)
                {
                    case EnterCodePanelState.CodeEntered:
                        string descriptionCodeEntered = ScriptLocalization.ReferralProgramCodeFieldEnterSuccessful_Desc;
                        int reachedKingomLevelLevelCodeEntered = Game.Data.GetGameConsts().ReferralRewardCitadelLevel;
                        return string.Format(descriptionCodeEntered, reachedKingomLevelLevelCodeEntered);
                    case EnterCodePanelState.CodeEnteredEndReachedLevel:
                        string description = ScriptLocalization.ReferralProgramCodeFieldBusyFinished_Desc;
                        int reachedKingomLevelLevel = Game.Data.GetGameConsts().ReferralRewardCitadelLevel;
                        return string.Format(description, reachedKingomLevelLevel);
                    case EnterCodePanelState.ToLateEnterCode:
                        return ScriptLocalization.ReferralProgramCodeFieldCitadelLvlExceeded_Desc;
                }

                return string.Empty;
            }
        }



        [Bindable]
        private string InputCode { get; set; }

        [Bindable]
        private bool CanEnterCode => CodePanelState == EnterCodePanelState.CanEnterCode;

        /// <summary>
        /// Two level thresholds decide the panel. If a code was already entered, the reward level
        /// splits CodeEntered (below it) from CodeEnteredEndReachedLevel (at or above it).
        /// Otherwise the candidate level splits CanEnterCode (below it) from ToLateEnterCode.
        /// </summary>
        private EnterCodePanelState CodePanelState
        {
            get
            {
                if (Game.State.ReferralManager.HasEnteredCode)
                {
                    if (Game.State.City.CitadelLevel < Game.Data.GetGameConsts().ReferralRewardCitadelLevel)
                    {
                        return EnterCodePanelState.CodeEntered;
                    }
                    else
                    {
                        return EnterCodePanelState.CodeEnteredEndReachedLevel;
                    }

                }

                if (Game.State.City.CitadelLevel < Game.Data.GetGameConsts().ReferralCandidateCitadelLevel)
                {
                    return EnterCodePanelState.CanEnterCode;
                } 
                else
                {
                    return EnterCodePanelState.ToLateEnterCode;
                }

            }
        }

        protected override void ActivateCore(object data)
        {
            // Must run before the rebinds below, since the checkpoint and progress getters read
            // _rewardsList.
            ReadInfoFromGameData();

            Game.State.ReferralManager.ListernOnStateChanged(Lifetime, () => MakeBindReadyAndRebindAll());
            Game.State.City.ListenCityCellChange(Lifetime,(cellId, cell) =>
            {
                MakeBindReadyAndRebindAll();
            });

            // Called after the listeners are registered, so a state change that this refresh
            // triggers still rebinds the tab.
            Game.State.ReferralManager.UpdateReferralInfo();
        }

        private void ReadInfoFromGameData()
        {
            _rewardsList = Game.Data.GetReferralRewards();
        }

        private string GetCheckPointDigit(int index)
        {
            // Any index past the loaded rewards shows the fixed label "100".
            if (index < _rewardsList.Count)
            {
                return _rewardsList[index].CompletedReferralPrograms.ToString();
            }


            return "100";
        }

        /// <summary>
        /// Maps completed referrals onto a bar split into Count-1 equal segments, one between each
        /// pair of neighbouring checkpoints, and interpolates linearly inside the segment reached.
        /// Example: checkpoints 0,5,10,20 give segments of 1/3. With 7 completed, the first segment
        /// is passed (1/3), then (7-5)/(10-5)*1/3 ≈ 0.133 is added, for ≈ 0.467 in total. At or
        /// below the first checkpoint the result is 0; past the last one it is the sum of all
        /// segments, which is 1.
        /// </summary>
        private float GetReferralProgress()
        {
            List<int> checkPoints = _rewardsList.Select(i => i.CompletedReferralPrograms).ToList();

            var countSegment = 1.0f / (_rewardsList.Count - 1);

            var returnFloat = 0f;

            int lastCheckPoint = checkPoints[0];

            if (CompletedReferrals <= checkPoints[0])
            {
                return 0f;
            }

            for (int i = 1; i < checkPoints.Count; i++)
            {
                var point = checkPoints[i];

                if (CompletedReferrals <= point)
                {
                    returnFloat += ((float)(CompletedReferrals - lastCheckPoint))/(point - lastCheckPoint) * countSegment;
                    return returnFloat;
                }

                lastCheckPoint = point;
                returnFloat += countSegment;
            }

            return returnFloat;
        }

        /// <summary>
        /// The point index maps directly to a reward; an out-of-range index does nothing.
        /// </summary>
        public void ShowRewardLoot(int point)
        {
            if (point < _rewardsList.Count)
            {
                Game.UI.OpenPopup(PopupId.ReferralRewardPopup, _rewardsList[point]);
            }
        }

        public void CopyClick()
        {
            GUIUtility.systemCopyBuffer = MyCodeText;
        }

        public void ShareClick()
        {
            // The share dialog opens only when the Facebook login promise resolves true.
            Game.State.SocialManager.LoginService(SocialPlatformKind.FB).Then(res =>
            {
                if (res)
                {
                    FB.ShareLink(null, "My Game!", "Success Shared", null, ShareCallback);
                }
            });
        }

        void ShareCallback (IResult result)
        {
            if (result.Cancelled)
            {
                Debug.Log("Share Cancelled");
            }
            else if (!string.IsNullOrEmpty(result.Error))
            {
                Debug.Log ("Error on Share!");
            }
            else if (!string.IsNullOrEmpty(result.RawResult))
            {
                Debug.Log ("Success on share");
            }
        }

        public void InputCodeClick()
        {
            // On a successful send, referral info is refreshed from the manager.
            Game.State.ReferralManager.SendCode(InputCode).Then(res =>
            {
                if (res.Result)
                {
                    Game.State.ReferralManager.UpdateReferralInfo();
                }
            });
        }
    }
}
