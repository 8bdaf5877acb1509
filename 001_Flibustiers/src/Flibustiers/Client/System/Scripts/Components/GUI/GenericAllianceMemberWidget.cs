/*
 * Presents one alliance member row to the binding system: name, localized rank, influence, online
 * flag, blacklist comment and widget kind are exposed as bindable getters over the stored user,
 * and role icons are spawned as child objects. Every Init overload stores its data first and then
 * calls MakeBindReadyAndRebindAll, so bound views read the new values. The help and hall-help
 * variants set the kind, hall id and self-filter flag before they delegate to Init, so the final
 * rebind already sees them. The action methods open popups or tabs for the stored user, and the
 * chief transfer reports success through OnAppointChiefCallback.
 */
namespace Flibustiers.Client.System.Scripts.Components.GUI
{
	using Binding;

	using I2.Loc;

	using Flibustiers.Client.Assets.System.Core;
	using Flibustiers.Client.Assets.System.Core.Extensions;
	using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
	using Flibustiers.Client.Assets.System.Scripts.Components.GUI.PopupComponents;
	using BelneVo.Flibustiers.Client.Assets.System.Scripts.Extensions;
	using Flibustiers.Client.System.Core.Extensions;

	using BelneVo.Flibustiers.Common.Api;

	using global::System;

	using UnityEngine;
	using UnityEngine.UI;

	public class GenericAllianceMemberWidget : APropertyBindableBehaviour
	{
		[Bindable]
		public UserInfoCropped UserInfo
		{
			get
			{
				return _user;
			}
		}

		[Bindable]
		public string Name
		{
			get
			{
				return _user.UserName;
			}
		}

		[Bindable]
		public string Rank
		{
			get
			{
				return ScriptLocalization.Get($"{_user.Rank}_NameSingle");
			}
		}

		[Bindable]
		public string InfluenceText
		{
			get
			{
				return _user.Influence.ToCommaString();
			}
		}

		[Bindable]
		public bool IsUserMenuEnabled
		{
			get
			{
				// The menu shows only for rows of the viewer's own alliance, and it is hidden on
				// the local player's own row unless a hall-help init cleared _ignoreMyself. For
				// example, the local player's row with _ignoreMyself still true gives false.
				return _isMyAlliance && (Game.State.StartUserInfo.UserId.Id != _user.UserId.Id || !_ignoreMyself);
			}
		}

		[Bindable]
		public string BlacklistComment
		{
			get
			{
				// A banned user without a comment binds as an empty string, never null.
				return _blacklistComment == null ? string.Empty : _blacklistComment;
			}
		}

		[Bindable(ReturnType = typeof(MemberWidgetKind))]
		public Enum WidgetKind
		{
			get
			{
				return _widgetKind;
			}
		}

		[Bindable]
		public bool IsMyAlliance
		{
			get
			{
				return _isMyAlliance;
			}
		}

		[Bindable]
		public bool IsOnline
		{
			get
			{
				return _onlineStatus;
			}
		}

		[Bindable]
		public bool IsMyKingdom
		{
			get
			{
				// True when the member is currently in the kingdom they started in.
				return _user.CurrentKingdomId == _user.NativeKingdomId;
			}
		}

		[SerializeField]
		private Transform _roleContainer;
		[SerializeField]
		private Transform _rolePrefab;

		/// <summary>
		/// Init(BannedUser) never touches this flag or _ignoreMyself, so a fresh widget keeps the
		/// true defaults.
		/// </summary>
		private bool _isMyAlliance = true;
		private bool _ignoreMyself = true;
		private MemberWidgetKind _widgetKind;
		private UserInfoCropped _user;
		private string _blacklistComment;
		private bool _onlineStatus;
		/// <summary>
		/// Stays null unless a hall-help init ran, and SendResourcesHelp picks its target tab by
		/// this value.
		/// </summary>
		private AllianceHallId _hallId;
		
		#region INIT

		public void Init(UserInfoOnlineStatus userStatus, bool isMyAlliance = true)
		{
			_user = userStatus.MembersInfo;
			_onlineStatus = userStatus.IsOnline;
			_isMyAlliance = isMyAlliance;
			InitRoles();
			MakeBindReadyAndRebindAll();
		}

		public void Init(UserInfoCropped user, bool isMyAlliance = true)
		{
			_user = user;
			_isMyAlliance = isMyAlliance;
			InitRoles();
			MakeBindReadyAndRebindAll();
		}

		/// <summary>
		/// InitRoles is not called here, so the role container keeps whatever it already held.
		/// </summary>
		public void Init(BannedUser user)
		{
			_user = user.User;
			_blacklistComment = user.Comment;
			MakeBindReadyAndRebindAll();
		}
		
		public void InitForHelp(UserInfoCropped user)
		{
			// The kind is set before Init so that the rebind at the end of Init already sees Help.
			_widgetKind = MemberWidgetKind.Help;
			Init(user);
		}

		public void InitForHelp(UserInfoOnlineStatus user)
		{
			_widgetKind = MemberWidgetKind.Help;
			Init(user);
		}

		public void InitForAllianceHallHelp(UserInfoCropped user, AllianceHallId hallId)
		{
			// The hall id is stored and the self-filter is cleared before delegating, so the local
			// player's row also gets its menu.
			_hallId = hallId;
			_ignoreMyself = false;
			InitForHelp(user);
		}

		public void InitForAllianceHallHelp(UserInfoOnlineStatus user, AllianceHallId hallId)
		{
			_hallId = hallId;
			_ignoreMyself = false;
			InitForHelp(user);
		}


		private void InitRoles()
		{
			if (_roleContainer == null)
			{
				return;
			}
			// Unity defers Destroy until the end of the frame, so the children can be walked while
			// they are destroyed.
			foreach (Transform row in _roleContainer)
			{
				Destroy(row.gameObject);
			}

			// A member punished by the alliance shows only the KrakenShark icon in place of their
			// roles.
			if (_user.IsPunishedByAlliance())
			{
				FillRole(AllianceMemberRole.KrakenShark);
			}
			else
			{
				// Roles are stored as ints and cast to the enum for the icon lookup.
				foreach (int role in _user.AllianceMemberRoles)
				{
					FillRole((AllianceMemberRole)role);
				}
			}
		}

		private void FillRole(AllianceMemberRole role)
		{
			// The clone is activated because the template may be inactive, and SetParent with
			// false keeps its local layout values.
			Transform rowInstance = Instantiate(_rolePrefab);
			rowInstance.gameObject.SetActive(true);
			rowInstance.SetParent(_roleContainer, false);

			// Passing true also finds an Image on an inactive child.
			Image img = rowInstance.GetComponentInChildren<Image>(true);
			img.Set(role.LoadIcon(), false);
		}
		
		#endregion

		#region ACTIONS
		public void OpenPlayerInfo()
		{
			_user.ShowInfo();
		}

		public void OpenUserMenuPopup()
		{
			Game.UI.OpenPopup(PopupId.UserMenuPopup, _user);
		}

		public Action OnAppointChiefCallback;

		public void AppointChief()
		{
			Game.UI.OpenPopup(PopupId.AllianceTransferPowerPopup, new AllianceTransferPowerContent.Data()
			{
				UserInfo = _user,
				AppointAction = () =>
				{
					// The request is sent only when the popup runs AppointAction, and its reply
					// goes to OnAppointChief.
					Game.Rpc.ChangeAllianceChief(_user.UserId).Then(OnAppointChief);
				}
			});
		}

		private void OnAppointChief(BoolAck boolAck)
		{
			// On success all UI is closed before the callback runs, and a false result does
			// nothing.
			if (boolAck.Result)
			{
				Game.UI.Manager.CloseAll();
				if (OnAppointChiefCallback != null)
				{
					OnAppointChiefCallback();
				}
			}
		}

		public void OpenBlacklistMenu()
		{
			Game.UI.OpenPopup(PopupId.BlacklistUserMenuPopup, new BannedUser()
			{
				User = _user,
				Comment = _blacklistComment
			});
		}

		public void SendResourcesHelp()
		{
			// A hall id from a hall-help init routes to the hall resources tab, and otherwise the
			// market tab opens for the user.
			if (_hallId != null)
			{
				Game.UI.GetTab<AllianceHall_ResourcesHelpTab>(WindowId.AllianceHallResourcesHelp).Open(_user, _hallId);
			}
			else
			{
				Game.UI.GetTab<Market_ResourcesHelpTab>(WindowId.MarketResourcesHelp).OpenForUser(_user);
			}
		}
		#endregion
	}
}
