/*
 * Shows one alliance's details and decides whether the join, send-request and message-leader
 * actions appear and are enabled. Open accepts either a ready AllianceInfo or an AllianceId; an id
 * is first resolved through Rpc.GetAllianceInfo. ActivateCore then casts the data to AllianceInfo.
 * The bindable flags read the alliances manager each time they are evaluated, so a RebindAll after
 * sending a request evaluates them again. A successful join closes all windows, while a failed
 * send or join shows the server's error message.
 */
using Flibustiers.Client.Assets.System.Core.Extensions;
using static Flibustiers.Client.Assets.System.Core.Game;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;

namespace Flibustiers.Client.System.Scripts.Components.GUI.Tabs
{
	public class Alliance_InfoTab : ATab
	{
		[SerializeField]
		private GenericAllianceInfoWidget _infoWidget;

		/// <summary>
		/// Assigned in ActivateCore; the bindables below depend on it.
		/// </summary>
		private AllianceInfo _info;

		[Binding.Bindable]
		private string AllianceDescription => _info.AllianceDescription;

		[Binding.Bindable]
		public bool ShowBottomButtons
		{
			get
			{
				AllianceInfo userAllianceInfo = State.AlliancesManager.UserAllianceInfo;
				// Example: a chief viewing their own alliance gets false, and an ordinary member
				// gets true. Viewing another alliance, or having no alliance at all, also gives
				// true.
				if (userAllianceInfo != null && userAllianceInfo.AllianceId.Id == _info.AllianceId.Id)
				{
					return State.StartUserInfo.UserId.Id != _info.AllianceChiefId.Id;
				}
				return true;
			}
		}

		[Binding.Bindable]
		private bool SendButtonIsEnabled
		{
			get
			{
				// Enabled only when the buttons are shown, the player has no alliance, the
				// alliance is InvitationOnly, and no request has been sent yet. The alliance must
				// also be in the player's native kingdom. For example, an invitation-only alliance
				// from another kingdom gives false.
				if (!ShowBottomButtons || State.AlliancesManager.UserAllianceInfo != null || _info.AdmissionType != AllianceAdmissionType.InvitationOnly || State.AlliancesManager.IsSubmissionRequestSent(_info.AllianceId))
				{
					return false;
				}
				return _info.AllianceId.KingdomId == State.StartUserInfo.NativeKingdomId;
			}
		}

		[Binding.Bindable]
		private bool JoinButtonIsEnabled
		{
			get
			{
				// Same rules as the send button, but for OpenEntry alliances, and the player's own
				// alliance is also excluded.
				if (!ShowBottomButtons || State.AlliancesManager.UserAllianceInfo != null || _info.AdmissionType != AllianceAdmissionType.OpenEntry || State.AlliancesManager.IsSubmissionRequestSent(_info.AllianceId) || State.AlliancesManager.IsMyAlliance(_info))
				{
					return false;
				}
				return _info.AllianceId.KingdomId == State.StartUserInfo.NativeKingdomId;
			}
		}

		public override void Open(object info)
		{
			if (info is AllianceId allianceId)
			{
				Rpc.GetAllianceInfo(allianceId).Then(OpenWindow);
			}
			else
			{
				OpenWindow(info);
			}
		}

		public void Open(AllianceInfo info)
		{
			OpenWindow(info);
		}

		public void Open(AllianceId allianceId)
		{
			Rpc.GetAllianceInfo(allianceId).Then(OpenWindow);
		}

		protected override void ActivateCore(object data)
		{
			_info = (AllianceInfo)data;
			_infoWidget.Initialize(_info);
			SetTitleKey(State.AlliancesManager.IsMyAlliance(_info) ? "Al_MyAlliance" : "Info_tab");
			ParentWindow.SetLocalizedTitle(_info.AllianceName);
			MakeBindReadyAndRebindAll();
		}

		public void SendEntryRequest()
		{
			// A player who already has an alliance sends nothing and instead gets a popup naming
			// their current alliance.
			if (State.AlliancesManager.UserAllianceInfo != null)
			{
				UI.OpenPopup(PopupId.OkDialogPopUp, new OkContent.Data
				{
					Content = string.Format(I2.Loc.ScriptLocalization.AlNowYouAreMember, State.AlliancesManager.UserAllianceInfo.GetNameWithTag())
				});
			}
			else
			{
				Rpc.SendAllianceEntryRequest(_info.AllianceId).Then(delegate(BoolAck responce)
				{
					if (!responce.Result)
					{
						UI.Manager.ShowError(responce.ErrorMessageId);
					}
					else
					{
						// On success, the rebind evaluates the button flags again against the
						// manager's current state.
						RebindAll();
					}
				});
			}
		}

		public void JoinToAlliance()
		{
			if (State.AlliancesManager.UserAllianceInfo != null)
			{
				UI.OpenPopup(PopupId.OkDialogPopUp, new OkContent.Data
				{
					Content = string.Format(I2.Loc.ScriptLocalization.AlNowYouAreMember, State.AlliancesManager.UserAllianceInfo.GetNameWithTag())
				});
			}
			else
			{
				Rpc.JoinAlliance(_info.AllianceId).Then(delegate(BoolAck responce)
				{
					if (!responce.Result)
					{
						UI.Manager.ShowError(responce.ErrorMessageId);
					}
					else
					{
						// A successful join closes every open window.
						UI.Manager.CloseAll();
					}
				});
			}
		}

		public void WriteToAllianceLeader()
		{
			// Opens a private chat with the alliance chief.
			UI.GetTab<Chat_PrivateTab>(WindowId.PrivateChat).OpenWith(_info.AllianceChiefId);
		}
	}
}
