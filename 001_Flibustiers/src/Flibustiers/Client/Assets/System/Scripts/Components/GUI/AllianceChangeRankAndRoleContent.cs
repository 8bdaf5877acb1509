/*
 * Popup for editing an alliance member's rank and roles. Show copies the user's rank and role ids
 * into local state, binds, and then syncs the role toggles. SelectRank and OnRoleChecked edit that
 * local copy and raise change notifications. ApplyRankAndRoles sends the copy to the server,
 * closing all popups on success or showing the error. HasChanges compares the copy with the user's
 * original values.
 */
namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
	using global::System.Collections.Generic;
	using global::System.Linq;
	using BelneVo.Flibustiers.Common.Api;
	using global::System;
	using I2.Loc;
	using UnityEngine;
	using UnityEngine.UI;
	using static global::Flibustiers.Client.Assets.System.Core.Game;

	public class AllianceChangeRankAndRoleContent : PopupContent
	{
		[SerializeField] private List<ToggleWithId> _toggles = new List<ToggleWithId>();
		private AllianceMemberRank _selectedRank;
		private UserInfoCropped _user;
		private List<int> _roles;
		/// <summary>
		/// True while InitToggles sets the toggles, so OnRoleChecked ignores those changes and does
		/// not rebuild _roles partway through the loop.
		/// </summary>
		private bool _initMode;

		[Binding.Bindable]
		private bool IsPunished => this._roles.Contains((int) AllianceMemberRole.PunishedRole);

		[Binding.Bindable]
		public bool RankIsSelected(int rank)
		{
			return (int) this._selectedRank == rank;
		}

		[Binding.Bindable]
		public bool HasChanges
		{
			get
			{
				bool hasChanges = false;

				hasChanges |= this._selectedRank != this._user.Rank;

				// The count is compared, and membership is checked in both directions. For
				// example, [1,2] against [2,1] is no change. [1,1] against [1,2] is a change: the
				// counts match, but 2 is missing.
				hasChanges |= this._roles.Count != this._user.AllianceMemberRoles.Length;
				hasChanges |= this._roles.Any(role => !this._user.AllianceMemberRoles.Contains(role));
				hasChanges |= this._user.AllianceMemberRoles.Any(role => !this._roles.Contains(role));

				return hasChanges;
			}
		}

		protected override void Show(object data)
		{
			this._user = data as UserInfoCropped;
			this._selectedRank = this._user.Rank;
			this._roles = this._user.AllianceMemberRoles.ToList();
			base.Show(data);

			MakeBindReadyAndRebindAll();

			this.InitToggles();
		}

		private void InitToggles()
		{
			this._initMode = true;
			foreach (var toggle in this._toggles)
			{
				toggle.isOn = this._roles.Contains(toggle.Id);
			}

			this.CheckEditMode();

			this._initMode = false;
		}

		public void SelectRank(int rank)
		{
			// A rank above the viewer's own State.AllianceRank is rejected, by comparing the raw
			// enum values.
			if (rank > (int) State.AllianceRank)
			{
				UI.Manager.ShowError(ScriptLocalization.CantSetRankUpperThanYour);
				return;
			}

			this._selectedRank = (AllianceMemberRank) rank;
			this.RaisePropertyChanged(nameof(this.RankIsSelected));
			this.RaisePropertyChanged(nameof(this.HasChanges));
		}

		public void OnRoleChecked()
		{
			if (this._initMode)
				return;

			this._roles = this._toggles.Where(role => role.isOn).Select(role => role.Id).ToList();
			this.CheckForPunished();
			this.CheckEditMode();
			this.RaisePropertyChanged("RoleIsChecked");
			this.RaisePropertyChanged(nameof(this.IsPunished));
			this.RaisePropertyChanged(nameof(this.HasChanges));
		}

		private void CheckForPunished()
		{
			// Turning on the punished role switches every other toggle off and rebuilds _roles, so
			// a punished member keeps only that role.
			if (this._toggles.Any(role => role.isOn && role.Id == (int) AllianceMemberRole.PunishedRole))
			{
				this._toggles.ForEach(item =>
				{
					if(item.Id != (int) AllianceMemberRole.PunishedRole)
						item.isOn = false;
				});
				this._roles = this._toggles.Where(role => role.isOn).Select(role => role.Id).ToList();
			}
		}

		private void CheckEditMode()
		{
			foreach (var toggle in this._toggles)
			{
				var isAllowed = State.AlliancesManager.AllianceActionIsAllowed(AllianceManagementActionType.AssigningRolesAndRank);

				toggle.interactable = isAllowed;

				// The punished toggle follows only the permission; every other toggle is also
				// locked while the member is punished.
				if(toggle.Id == (int)AllianceMemberRole.PunishedRole || !isAllowed)
					continue;

				toggle.interactable = !this.IsPunished;
			}
		}

		public void ApplyRankAndRoles()
		{
			var request = new SetRankAndRoleRequest
			{
				UserId = this._user.UserId,
				Rank = (int) this._selectedRank,
				Roles = this._roles.ToArray()
			};

			Rpc.AssignRoleAndRank(request).Then(ack =>
			{
				if (ack.Result)
				{
					UI.Manager.CloseAllPopups(this);
				}
				else
				{
					UI.Manager.ShowError(ack.ErrorMessageId);
				}
			});
		}
	}
}
