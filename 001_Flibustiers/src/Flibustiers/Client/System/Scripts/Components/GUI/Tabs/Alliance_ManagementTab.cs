/*
 * Shows the alliance management actions and gates each one through bindable flags that ask
 * AlliancesManager whether the current user may perform it. On activation the tab binds, takes its
 * title from the AllianceInfo passed in, and subscribes, for its Lifetime, to alliance info and
 * invite changes so the title, bindings and request badge stay current. Each public action either
 * opens a popup or opens another alliance tab. Banner editing works on a copy of the current
 * banner and sends an RPC only when the edited copy differs. Disbanding needs two confirmations
 * and closes all UI once the server acknowledges success.
 */
using I2.Loc;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.Utils;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using UnityEngine.Events;

namespace Flibustiers.Client.System.Scripts.Components.GUI.Tabs
{
	public class Alliance_ManagementTab : ATab
	{
        [Binding.Bindable] private bool IamChief { get { return Game.State.AlliancesManager.IamChief; } }
        [Binding.Bindable] private bool CanChangeAdmissionType { get { return Game.State.AlliancesManager.AllianceActionIsAllowed(AllianceManagementActionType.AllianceDefaultAdmissionType); } }
        [Binding.Bindable] private bool CanViewIncomingRequests { get { return Game.State.AlliancesManager.AllianceActionIsAllowed(AllianceManagementActionType.AllianceInvitesAndRequestsManagement); } }
        /// <summary>
        /// Checks the same permission as CanViewIncomingRequests, so both request buttons are shown
        /// or hidden together.
        /// </summary>
        [Binding.Bindable] private bool CanViewOutcomingRequests { get { return Game.State.AlliancesManager.AllianceActionIsAllowed(AllianceManagementActionType.AllianceInvitesAndRequestsManagement); } }
        [Binding.Bindable] private bool ShowIncomingRequestsNotifications { get { return Game.State.AlliancesManager.InInvitesCount > 0; } }
        [Binding.Bindable] private string IncomingRequestsCount { get { return Game.State.AlliancesManager.InInvitesCount.ToString(); } }
        [Binding.Bindable] private bool CanChangeAllianceName { get { return Game.State.AlliancesManager.AllianceActionIsAllowed(AllianceManagementActionType.AllianceChangeName); } }
        [Binding.Bindable] private bool CanChangeAllianceBanner { get { return Game.State.AlliancesManager.AllianceActionIsAllowed(AllianceManagementActionType.AllianceChangeBanner); } }
        [Binding.Bindable] private bool CanChangeAllianceDescription { get { return Game.State.AlliancesManager.AllianceActionIsAllowed(AllianceManagementActionType.AllianceChangeDescription); } }
        /// <summary>
        /// Transfer of power follows chief status alone, with no separate permission lookup.
        /// </summary>
        [Binding.Bindable] private bool CanTransferPower { get { return IamChief; } }
        [Binding.Bindable] private bool CanDisbandAlliance { get { return Game.State.AlliancesManager.AllianceActionIsAllowed(AllianceManagementActionType.AllianceDisband); } }

        protected override void ActivateCore(object data)
		{
            MakeBindReadyAndRebindAll();
                        
            // The title is set here only when the activation data is an AllianceInfo; any other
            // data leaves the title as it was.
            if (data is BelneVo.Flibustiers.Common.Api.AllianceInfo dataInfo)
            {
                BelneVo.Flibustiers.Common.Api.AllianceInfo info = dataInfo;
                ParentWindow.SetLocalizedTitle(info.AllianceName);
            }
            Game.State.AlliancesManager.SubscribeAllianceInfoChanged(Lifetime, OnAllianceInfoChange);
            // An invites change raises both bindings, so the count text and the badge stay in
            // step: a count going from 1 to 0 updates the text and hides the badge.
            Game.State.AlliancesManager.SubscribeAllianceInvitesChanged(Lifetime, (() => { RaisePropertyChanged(nameof(IncomingRequestsCount)); RaisePropertyChanged(nameof(ShowIncomingRequestsNotifications)); }));
        }

        /// <summary>
        /// The allianceId argument is not used; the title and bindings are always rebuilt from
        /// UserAllianceInfo.
        /// </summary>
        private void OnAllianceInfoChange(AllianceId allianceId)
        {
            ParentWindow.SetLocalizedTitle(Game.State.AlliancesManager.UserAllianceInfo.AllianceName);
            // Replaces the window's history data with the current info, so the stored history
            // entry holds the updated alliance rather than the one passed at activation.
            if (ParentWindow.HistoryData != null)
                ParentWindow.HistoryData.Data = Game.State.AlliancesManager.UserAllianceInfo;
            RebindAll();
        }

        /// <summary>
        /// The tab is offered only when the user's starting rank is ALLIANCE_OWNER; the data
        /// argument plays no part in the check.
        /// </summary>
        public override bool AvailableToShow(object data)
        {
            AllianceMemberRank rank = Game.State.StartUserInfo.Rank;
            return rank == AllianceMemberRank.ALLIANCE_OWNER;
        }


	    public void ChangeAllianceAdmission()
	    {
	        Game.UI.OpenPopup(PopupId.AllianceAdmissionPopup);
	    }

        public void ViewIncomingRequests()
	    {
	        Game.UI.GetTab<Alliance_InvitationsTab>(WindowId.AllianceInvitations).Open(SubmissionType.In);
	    }

        public void ViewSentInvitations()
	    {
	        Game.UI.GetTab<Alliance_InvitationsTab>(WindowId.AllianceInvitations).Open(SubmissionType.Out);
	    }

	    public void ChangeAllianceName()
	    {
	        Game.UI.OpenPopup(PopupId.AllianceChangeNamePopup);
	    }

	    public void ChangeAllianceBanner()
	    {
	        AllianceBanner currentBanner = Game.State.AlliancesManager.UserAllianceInfo.AllianceBanner;
	        // Builds a separate AllianceBanner with the same three fields, so the editor works on
	        // that instance and OnBannerChanged can compare its result against the stored banner.
	        var newBanner = new AllianceBanner
	        {
	            AllianceColorCode = currentBanner.AllianceColorCode,
	            AllianceLogoSkin = currentBanner.AllianceLogoSkin,
	            AllianceShieldSkin = currentBanner.AllianceShieldSkin
	        };
	        var bannerData = new Alliance_BannerEditorTab.BannerEditorData
	        {
	            Banner = newBanner,
	            OnEndEdit = OnBannerChanged,
	            IsEditMode = true
	        };
	        Game.UI.GetTab<Alliance_BannerEditorTab>(WindowId.AllianceBannerEditor).Open(bannerData);
	    }

	    /// <summary>
	    /// Called by the banner editor when editing ends. The RPC is sent only if at least one of
	    /// colour, logo or shield differs; for example, a new colour with the same logo and shield
	    /// is sent, while an unchanged banner returns early.
	    /// </summary>
	    private void OnBannerChanged(AllianceBanner newBanner)
	    {
	        AllianceBanner oldBanner = Game.State.AlliancesManager.UserAllianceInfo.AllianceBanner;
	        if (oldBanner.AllianceColorCode == newBanner.AllianceColorCode 
	            && oldBanner.AllianceLogoSkin == newBanner.AllianceLogoSkin 
	            && oldBanner.AllianceShieldSkin == newBanner.AllianceShieldSkin)
	            return;
            Game.Rpc.ChangeAllianceBanner(newBanner);
	    }

        public void ChangeAllianceDescription()
        {
            Game.UI.OpenPopup(PopupId.AllianceChangeDescriptionPopup);
        }

	    public void TransferPower()
	    {
	        Game.UI.GetTab<Alliance_TransferPowerTab>(WindowId.AllianceTransferPower).Open(null);
	    }

        /// <summary>
        /// The first dialog's accept opens a second warning dialog, and only that second accept
        /// calls DisbandAlliance, whose reply goes to OnAllianceDisbandSuccess.
        /// </summary>
        public void DisbandAlliance()
	    {
	        Game.UI.OpenPopup(PopupId.YesNoDialogPopUp, new YesNoContent.Data
	        {
	            Content = ScriptLocalization.Leader_Disband_Alliance,
	            AcceptEvent = new UnityAction(() =>
	            {
	                Game.UI.OpenPopup(PopupId.YesNoDialogPopUp, new YesNoContent.Data
	                {
	                    Content = ScriptLocalization.Leader_Disband_Alliance_Confirm,
	                    Title = ScriptLocalization.warning,
	                    AcceptEvent = new UnityAction(() => { Game.State.AlliancesManager.DisbandAlliance().Then(OnAllianceDisbandSuccess); })
                    });
                }),
	        });
	    }

        /// <summary>
        /// Closes every UI window only when the acknowledgement's Result is true; a false result
        /// leaves the windows open.
        /// </summary>
        private void OnAllianceDisbandSuccess(BoolAck boolAck)
        {
            if (boolAck.Result)
            {
                Game.UI.Manager.CloseAll();
            }
        }
    }
}
