/*
 * Keeps the client's view of the player's own alliance, a cache of other alliances' info, and
 * counters for invites, join requests and help. Server data comes in through Game.Rpc calls and
 * through public handler methods. Each handler updates fields and fires a Signal, so subscribed UI
 * can refresh. Alliance info passes through RequestAllianceInfo, which writes the cache before
 * running the caller's callback; SetMyAllianceInfo then sets the user's alliance and, after a rank
 * change, may reload the alliance screens. Rank and role checks read Game.State.StartUserInfo,
 * which AllianceMemberRankChanged keeps current.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DG.Tweening;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Scripts.Components.GUI.Tabs;
using BelneVo.Flibustiers.Client.Api;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityEngine.UI;
using UnityTools.Threading;
using Utils;
using Object = UnityEngine.Object;

namespace Flibustiers.Client.Assets.System.Core
{
	public class AlliancesManager
	{
		/// <summary>
		/// The user's alliance, or null when the user has none. Assigning through UserAllianceInfo
		/// fires the user-alliance signal. ClearMyAllianceInfo writes this field directly, so only
		/// the expel signal fires there.
		/// </summary>
		private AllianceInfo _userAllianceInfo;
		
		/// <summary>
		/// Cache of fetched alliance info keyed by id. Only OnAllianceInfoChanged writes it,
		/// overwriting any earlier entry; nothing here removes entries.
		/// </summary>
		private readonly Dictionary<AllianceId, AllianceInfo> _alliances;
        
		/// <summary>
		/// Fired with an alliance id each time that id's cache entry is written.
		/// </summary>
		private readonly Signal<AllianceId> _alliancesListeners;
		private readonly Signal<AllianceInfo> _userAllianceListeners;
		private readonly Signal _onExpelListeners;
		private readonly Signal _onJoinListeners;
		private readonly Signal _onAllianceInvitesListeners;
		private readonly Signal _onUserInvitesListeners;
		private readonly Signal _onSentSubmissionRequestsChanged;
		
		private readonly Lifetime _lifetime;

		private readonly Signal<NumberOfAllianceHelpChangedNotification> _allianceHelpListeners;
		private readonly Signal<MyAllianceHelpEntry> _myHelpListeners;
		
		/// <summary>
		/// Null until SetMyHelpList runs. OnMyHeplChanged reads it without a null check, so
		/// SetMyHelpList must come first.
		/// </summary>
		private MyAllianceHelpList _myHelpsList;
		
		/// <summary>
		/// Counters taken from server notifications and from SetNotificationsCount,
		/// SetAllianceHelpCount and SetIncomingRequests.
		/// </summary>
		private int _currentNumberOfHelp;
		private int _currentNumberInInvites;
		private int _currentNumberOutInvites;

		/// <summary>
		/// Personal invite and request counts. Only InInvitesCount reads the invite count, and only
		/// while the user has no alliance.
		/// </summary>
		private int _numberOfUserInvites;
		private int _numberOfUserRequests;

		/// <summary>
		/// Ids of alliances the user has a pending join request to. SetState and UpdateSubmissions
		/// replace the whole list; the add and remove methods edit it in place.
		/// </summary>
		private List<AllianceId> _submissionRequestSentToAlliances;

		/// <summary>
		/// Set by AllianceMemberRankChanged and read by SetMyAllianceInfo once the fetched info
		/// arrives. ReloadAllianceInterfaceIfNeeded sets it back to null, so each rank change
		/// reloads the screens at most once.
		/// </summary>
		private MemberRankChangedData _rankChangedData;

		public AlliancesManager(Lifetime lifetime)
		{
			_lifetime = lifetime;
			_alliances = new Dictionary<AllianceId, AllianceInfo>();
			_submissionRequestSentToAlliances = new List<AllianceId>();
			
			_alliancesListeners = new Signal<AllianceId>(lifetime);
			_userAllianceListeners = new Signal<AllianceInfo>(lifetime);
			
			_allianceHelpListeners  = new Signal<NumberOfAllianceHelpChangedNotification>(lifetime);
			_myHelpListeners = new Signal<MyAllianceHelpEntry>(lifetime);
			
			_onExpelListeners  = new Signal(lifetime);
			_onJoinListeners = new Signal(lifetime);
			
			_onAllianceInvitesListeners = new Signal(lifetime);
			_onUserInvitesListeners = new Signal(lifetime);
			_onSentSubmissionRequestsChanged = new Signal(lifetime);
		}

		public AllianceInfo UserAllianceInfo
		{
			get
			{
				return _userAllianceInfo;
			}
			set
			{
				// Listeners fire only when the new value differs from the stored one by the !=
				// operator, so assigning the same value again is silent.
				if (_userAllianceInfo != value)
				{
					_userAllianceInfo = value;
					OnUserAllianceChanged(value);
				}
			}
		}

		public bool UserHasAlliance => UserAllianceId != null;

		public AllianceId UserAllianceId => _userAllianceInfo?.AllianceId;

		public int InInvitesCount
		{
			get
			{
				// Example: 2 incoming alliance submissions and 3 personal invites give 2 while the
				// user is in an alliance, and 5 while not.
				return _currentNumberInInvites + (UserAllianceInfo != null ? 0 : _numberOfUserInvites);
			}
		}

		public bool IsMyAlliance(AllianceId allianceId)
		{
			// False when either id is null, so a user with no alliance never matches.
			return allianceId != null
				&& UserAllianceId != null
				&& allianceId.Equals(UserAllianceId);
		}
		
		public bool IsMyAlliance(AllianceInfo info)
		{
			return info != null
				&& UserAllianceId != null
				&& info.AllianceId.Equals(UserAllianceId);
		}

		public bool IsMyAlliance(AllianceInfoCropped info)
		{
			return info != null
				&& UserAllianceId != null
				&& info.AllianceId.Equals(UserAllianceId);
		}
		
		public bool IamChief => Game.State.StartUserInfo.Rank == AllianceMemberRank.ChiefRank;

		public bool IamRecruiter => Game.State.StartUserInfo.AllianceMemberRoles.Contains((int)AllianceMemberRole.AllianceMemberRole_Recruiter);

		public bool CanDeleteWallMessages => Game.State.StartUserInfo.Rank == AllianceMemberRank.ChiefRank;

		/// <summary>
		/// Chiefs and admins may expel; wall message deletion is for chiefs only.
		/// </summary>
		public bool CanExpellFromAlliance => Game.State.StartUserInfo.Rank == AllianceMemberRank.ChiefRank
		                                     || Game.State.StartUserInfo.Rank == AllianceMemberRank.AdminRank;

		public bool IsSubmissionRequestSent(AllianceId toAlliance)
		{
			return _submissionRequestSentToAlliances.Contains(toAlliance);
		}

		public int CurrentNumberOfAllinaceHelp => _currentNumberOfHelp;

		public MyAllianceHelpList MyHelpsList => _myHelpsList;
		
		public void UpdateMyAllianceInfo()
		{
			if (UserAllianceId != null)
			{
				RequestAllianceInfo(UserAllianceId, SetMyAllianceInfo);
			}
		}

		/// <summary>
		/// Resets everything tied to membership, then switches the chat to kingdom chat. The expel
		/// listeners fire last, so they already see the cleared state.
		/// </summary>
		private void ClearMyAllianceInfo()
		{
			_submissionRequestSentToAlliances.Clear();
			_currentNumberOfHelp = 0;
			// _myHelpsList may not be set by SetMyHelpList yet, in which case there is nothing to
			// clear.
			_myHelpsList?.AllianceHelps.Clear();

			_userAllianceInfo = null;

			Game.State.ChatManager.CurrentActiveChat = ClientChatManager.ActiveChat.KingdomChat;

			_onExpelListeners.Fire("Exception while firing event " + GetType().Name + "->" + MethodBase.GetCurrentMethod().Name + ": ");
		}

		public void NumberOfAllianceInvitesChanged(AmountOfAllianceInvitesChangedNotification notif)
		{
			_currentNumberInInvites = notif.Incoming;
			_currentNumberOutInvites = notif.Outgoing;
			_onAllianceInvitesListeners.Fire("Exception while firing event " + GetType().Name + "->" + MethodBase.GetCurrentMethod().Name + ": ");
		}
		
		public void NumberOfUserInvitesChanged(UserSubmissionNumberTips submitions)
		{
			_numberOfUserInvites = submitions.NumberOfInvites;
			_numberOfUserRequests = submitions.NumberOfRequests;
			// The invite signal fires before the pending-request list is refetched, so listeners
			// may still see the old list.
			_onUserInvitesListeners.Fire("Exception while firing event " + GetType().Name + "->" + MethodBase.GetCurrentMethod().Name + ": ");
			UpdateSubmissions();
		}

		/// <summary>
		/// StartUserInfo is updated first so the rank checks already use the new rank. Example:
		/// going from NoAllianceRank to a member rank fires the join signal and then fetches the
		/// alliance; going to NoAllianceRank clears the alliance state and fetches nothing.
		/// </summary>
		public void AllianceMemberRankChanged(AllianceMemberStatusNotification status)
		{
			var oldRank = Game.State.StartUserInfo.Rank;
			Game.State.StartUserInfo.Rank = status.NewRank;
			Game.State.StartUserInfo.AllianceMemberRoles = status.AllianceMemberRoles;
			// Stored before the fetch so that SetMyAllianceInfo can reload open alliance screens
			// once the info arrives.
			_rankChangedData = new MemberRankChangedData() {OldRank = oldRank, NewRank = status.NewRank};
			if (status.NewRank == AllianceMemberRank.NoAllianceRank)
			{
				ClearMyAllianceInfo();
			}
			else
			{
				if (oldRank == AllianceMemberRank.NoAllianceRank && status.NewRank > AllianceMemberRank.NoAllianceRank)
				{
					NotifyJoinToAlliance();
				}
				RequestAllianceInfo(status.AllianceId, SetMyAllianceInfo);
			}
		}

		private class MemberRankChangedData
		{
			public AllianceMemberRank OldRank;
			public AllianceMemberRank NewRank;
		}

		public bool CanChangeAllianceRank(UserInfoCropped user)
		{
			// A chief may change any member of the user's own alliance. A recruiter may change
			// only members whose rank is at most Game.State.AllianceRank. Either way the target
			// must be in the user's alliance.
			return ((IamChief 
			         || ((IamRecruiter && Game.State.AllianceRank >= user.Rank))) && IsMyAlliance(user.AllianceInfo));
		}

		public bool AllianceActionIsAllowed(AllianceManagementActionType actionType)
		{
			if (_userAllianceInfo == null)
				return false;

			var roles = new List<AllianceMemberRole>();
			
			// Roles are stored as ints and cast to the enum before Game.Data checks them against
			// the action. Without an alliance the method returns false before this point.
			Game.State.StartUserInfo.AllianceMemberRoles.ToList().ForEach(role => roles.Add((AllianceMemberRole)role));
			
			return Game.Data.CheckIfRoleHasRightsToPerformAction(roles, actionType);
		}

		private void UpdateSubmissions()
		{
			var request = new GetAllianceSubmissionsRequest()
			{
				SubmissionType = SubmissionType.BySubmitter
			};
			Game.Rpc.GetAllianceSubmissionRequests(request)
				.Then(result =>
				{
					// When the RPC completes, the returned list replaces the whole local list,
					// including ids added locally in the meantime.
					_submissionRequestSentToAlliances = result.SubmissionRequests.Select(i => i.AllianceId).ToList();
				});
		}

		public void RemoveSubmissionRequests(AllianceId id)
		{
			// Missing ids are ignored, but the change signal fires either way.
			if (_submissionRequestSentToAlliances.Contains(id))
			{
				_submissionRequestSentToAlliances.Remove(id);
			}
			SubmissionRequestsChanged();
		}
		
		public void OnSentSubmissionRequestsChanged(AllianceId id)
		{
			// Duplicates are not checked, so an id added twice must be removed twice.
			_submissionRequestSentToAlliances.Add(id);
			SubmissionRequestsChanged();
		}

		public void ListenOnSentSubmissionRequestsChanged(Lifetime lifetime, Action listener)
		{
			_onSentSubmissionRequestsChanged.Subscribe(lifetime, listener);
		}
		
		void SubmissionRequestsChanged()
		{
			_onSentSubmissionRequestsChanged.Fire("Exception while firing event " + GetType().Name + "->" + MethodBase.GetCurrentMethod().Name + ": ");
		}
		
		/// <summary>
		/// info must be non-null because its AllianceId is read. When called from
		/// RequestAllianceInfo, the cache entry is already written, so this call writes it again
		/// and fires the alliance signal a second time.
		/// </summary>
		private void SetMyAllianceInfo(AllianceInfo info)
		{
			UserAllianceInfo = info;
			OnAllianceInfoChanged(info.AllianceId, info);
			if (_rankChangedData != null)
			{
				ReloadAllianceInterfaceIfNeeded(_rankChangedData.OldRank, _rankChangedData.NewRank);
			}
		}

		public void SetState(AllianceInfoCropped userAlliance,
			List<AllianceId> sentJoinRequestsAllianceIds)
		{
			if (userAlliance != null)
			{
				// The user's alliance is loaded asynchronously. The request list below is assigned
				// at once and shares the caller's list object.
				RequestAllianceInfo(userAlliance.AllianceId, info =>
				{
					UserAllianceInfo = info;
				});
			}
			_submissionRequestSentToAlliances = sentJoinRequestsAllianceIds;
		}

		public void SetMyHelpList(MyAllianceHelpList myHelpsList)
		{
			_myHelpsList = myHelpsList;
		}

		public void SetAllianceHelpCount(int numberOfAllianceHelps)
		{
			_currentNumberOfHelp = numberOfAllianceHelps;
		}

		public void SetNotificationsCount(AllianceNumberTips notifs)
		{
			// A null argument resets all three counters to zero.
			if (notifs == null)
			{
				_currentNumberOfHelp = 0;
				_currentNumberInInvites = 0;
				_currentNumberOutInvites = 0;
			}
			else
			{
				_currentNumberOfHelp = notifs.NumberOfAllianceHelps;
				_currentNumberInInvites = notifs.NumberOfIncomingSubmissions;
				_currentNumberOutInvites = notifs.NumberOfOutgoingInvites;
			}
		}

		public void SetSubmitionsCount(UserSubmissionNumberTips submitions)
		{
			// A null argument sets both personal counts to zero.
			_numberOfUserInvites = submitions == null ? 0 : submitions.NumberOfInvites;
			_numberOfUserRequests = submitions == null ? 0 : submitions.NumberOfRequests;
		}	

		public void SetIncomingRequests(int numberOfRequests)
		{
			_currentNumberInInvites = numberOfRequests;
		}	

		/// <summary>
		/// Returns false only for a null id or null callback. On a cache hit the callback runs
		/// before this method returns; on a miss it runs after the RPC, once the result has been
		/// cached.
		/// </summary>
		public bool GetAllianceInfoAsync(AllianceId allianceId, Action<AllianceInfo> callback)
		{
			if (allianceId == null || callback == null)
			{
				return false;
			}
			if (_alliances.TryGetValue(allianceId, out var info))
			{
				callback(info);
			} 
			else
			{
				RequestAllianceInfo(allianceId, callback);
			}
			return true;
		}

		/// <summary>
		/// Reads the cache only and never fetches; returns null for a null id or an uncached one.
		/// </summary>
		public AllianceInfo GetAllianceInfo(AllianceId allianceId)
		{
			if (allianceId == null)
			{
				return null;
			}
			if (_alliances.TryGetValue(allianceId, out var info))
			{
				return info;
			} 
			return null;
		}
		
		public void SubscribeUserAllianceChanged(Lifetime lifetime, Action<AllianceInfo> action)
		{
			_userAllianceListeners.Subscribe(lifetime, action);
		}
		
		public void SubscribeAllianceInfoChanged(Lifetime lifetime, Action<AllianceId> action)
		{
			_alliancesListeners.Subscribe(lifetime, action);
		}

		public void SubscribeOnExpelFromAlliance(Lifetime lifetime, Action action)
		{
			_onExpelListeners.Subscribe(lifetime, action);
		}
		
		public void SubscribeOnJoinAlliance(Lifetime lifetime, Action action)
		{
			_onJoinListeners.Subscribe(lifetime, action);
		}

		private void NotifyJoinToAlliance()
		{
			_onJoinListeners.Fire("Exception while firing event " + GetType().Name + "->" + MethodBase.GetCurrentMethod().Name + ": ");
		}

		public void SubscribeAllianceInvitesChanged(Lifetime lifetime, Action action)
		{
			_onAllianceInvitesListeners.Subscribe(lifetime, action);
		}
		
		public void SubscribeUserInvitesChanged(Lifetime lifetime, Action action)
		{
			_onUserInvitesListeners.Subscribe(lifetime, action);
		}

		public void SubscribeNumberOfHelpChanged(Lifetime lifetime, Action<NumberOfAllianceHelpChangedNotification> action)
		{
			_allianceHelpListeners.Subscribe(lifetime, action);
		}

		public void OnNumberOfHelpChanged(NumberOfAllianceHelpChangedNotification numberOfAllianceHelp)
		{
			_currentNumberOfHelp = numberOfAllianceHelp.AmountOfAvailableHelps;
			_allianceHelpListeners.Fire(numberOfAllianceHelp, "Exception while firing event " + GetType().Name + "->" + MethodBase.GetCurrentMethod().Name + ": ");
		}
		
		public void SubscribeOnMyHelpChanged(Lifetime lifetime, Action<MyAllianceHelpEntry> action)
		{
			_myHelpListeners.Subscribe(lifetime, action);
		}

		public void OnMyHeplChanged(MyAllianceHelpEntry myAllianceHelpEntry)
		{
			// Any entry with the same timer id is replaced, so the list keeps one entry per timer.
			var mayHelp = _myHelpsList.AllianceHelps.Find(h => h.TimerId.Id == myAllianceHelpEntry.TimerId.Id);
			if (mayHelp != null)
			{
				_myHelpsList.AllianceHelps.Remove(mayHelp);
			}
			_myHelpsList.AllianceHelps.Add(myAllianceHelpEntry);
			_myHelpListeners.Fire(myAllianceHelpEntry, "Exception while firing event " + GetType().Name + "->" + MethodBase.GetCurrentMethod().Name + ": ");
		}

		public void OnUserAllianceChanged(AllianceInfo allicance)
		{
			_userAllianceListeners.Fire(allicance, "Exception while firing event " + GetType().Name + "->" + MethodBase.GetCurrentMethod().Name + ": ");
		}
		
		public void OnMyAllianceInfoChanged(MyAllianceInfoUpdatedNotification notif)
		{
			// Refetches the user's alliance from the server only when the user has one.
			if ( _userAllianceInfo != null)
			{
				RequestAllianceInfo(_userAllianceInfo.AllianceId, SetMyAllianceInfo);
			}
		}

		public void OnAllianceInfoChanged(AllianceId allianceId, AllianceInfo allianceInfo)
		{
			_alliances[allianceId] = allianceInfo;
			_alliancesListeners.Fire(allianceId, "Exception while firing event " + GetType().Name + "->" + MethodBase.GetCurrentMethod().Name + ": ");
		}

		/// <summary>
		/// The cache write and the alliance signal happen before the callback, so the callback can
		/// already read the cached entry. A null callback is allowed.
		/// </summary>
		public void RequestAllianceInfo(AllianceId allianceId, Action<AllianceInfo> callback)
		{
			Game.Rpc.GetAllianceInfo(allianceId)
				.Then(allianceInfo =>
				{
					OnAllianceInfoChanged(allianceId, allianceInfo);
					callback?.Invoke(allianceInfo);
				});
		}

		public void OpenAllianceTab()
		{
			// With no alliance rank the create tab opens. Otherwise the alliance is fetched first
			// and its tab opens once the info arrives.
			if (Game.State.StartUserInfo.Rank == AllianceMemberRank.NoAllianceRank)
			{
				Game.UI.GetTab<Alliance_CreateTab>(WindowId.AllianceCreate, 0).Open();
			}
			else
			{
				// The alliance is reloaded before the screen opens, so it shows fresh data. Nothing
				// opens while UserAllianceInfo is not set.
				if (UserAllianceInfo == null)
				{
					return;
				}
				Game.Rpc.GetAllianceInfo(UserAllianceInfo.AllianceId)
					.Then(info =>
					{
						// Assigning here fires the user-alliance listeners if the info changed,
						// before the tab opens.
						UserAllianceInfo = info;
						Game.UI.GetTab<Alliance_MyAllianceTab>(WindowId.Alliance, 0).Open(UserAllianceInfo);
					});
			}
		}

		public IUnityTask<BoolAck> DisbandAlliance()
		{
			return Game.Rpc.DisbandAlliance(BelneVo.Flibustiers.Common.Api.Void.Instance).Then(response =>
			{
				if (response.Result)
				{
					// On success, all membership state is cleared and the expel signal fires. On
					// failure, the server's error message id is shown.
					ClearMyAllianceInfo();
				}
				else
				{
					Game.UI.Manager.ShowError(response.ErrorMessageId);
				}
			});
		}

		public IUnityTask<BoolAck> QuitAlliance()
		{
			return Game.Rpc.QuitAlliance(BelneVo.Flibustiers.Common.Api.Void.Instance).Then(response =>
			{
				if (response.Result)
				{
					// Quitting only sets the user alliance to null, which fires the user-alliance
					// listeners with null. It does not run the wider reset or the chat switch that
					// ClearMyAllianceInfo does.
					UserAllianceInfo = null;
				}
				else
				{
					Game.UI.Manager.ShowError(response.ErrorMessageId);
				}
			});
		}

		public void ReloadAllianceInterfaceIfNeeded(AllianceMemberRank oldRank, AllianceMemberRank newRank)
		{
			if (Game.UI.Manager.GetCurrentController() != null)
			{
				var currWindow = Game.UI.Manager.GetCurrentController() as GenericWindow;
				if (currWindow != null)
				{
					// Screens reload when the current window is the alliance window or that window
					// is in the history. OpenAllianceTab then picks the create tab or the member
					// tab from the new rank.
					if ((currWindow.WindowType == TutorialWindowKind.Alliance) || (Game.UI.Manager.HasWindowInHistory(TutorialWindowKind.Alliance)))
					{
						Game.UI.Manager.CloseAll();
						OpenAllianceTab();
					}
				}
			}
			// Cleared whether or not a reload happened.
			_rankChangedData = null;
		}
		
		public bool CheckAllianceData(ref string allianceName, ref string allianceTag)
		{
			// Only spaces are trimmed, and through ref the caller gets the trimmed strings.
			// Example: "  Ab " becomes "Ab", length 2, so the name popup opens and false is
			// returned.
			allianceName = allianceName.Trim(' ');
			allianceTag = allianceTag.Trim(' ');
			// Names must be 3 to 15 characters and tags 3 to 5, both checked after trimming.
			if (allianceName.Length < 3 || allianceName.Length > 15)
			{
				Game.UI.OpenPopup(PopupId.OkDialogPopUp, new OkContent.Data()
				{
					Content = I2.Loc.ScriptLocalization.BadAllianceName_Popup
				});
				return false;
			}
			if (allianceTag.Length < 3 || allianceTag.Length > 5)
			{
				Game.UI.OpenPopup(PopupId.OkDialogPopUp, new OkContent.Data()
				{
					Content = I2.Loc.ScriptLocalization.BadAllianceTag_Popup
				});
				return false;
			}
			return true;
		}

		public bool CanAskForHelp(TimerId timerId)
		{
			if (timerId == null || _userAllianceInfo == null)
			{
				return false;
			}
			
			// A timer already in the user's help list cannot be asked for again. When the help
			// list is not loaded, this check is skipped.
			if (_myHelpsList != null && _myHelpsList.AllianceHelps.Any(h => h.TimerId.Id == timerId.Id ))
			{
				return false;
			}
			
			var timer = Game.Timers.GetTimerInfo(timerId);
			if (timer != null && timer.TimerKind == TimerKind.BuildTimer)
			{
				var cell = Game.State.City.GetCellWithTimer(timerId);
				// A build timer whose cell is in the CircleConstructStart state is excluded.
				if (cell.State == BuildingCellState.CircleConstructStart)
				{
					return false;
				}
			}
			// Only build and research timers qualify; an unknown timer gives false.
			return timer != null && (timer.TimerKind == TimerKind.BuildTimer || timer.TimerKind == TimerKind.ResearchTimer);
		}

		public bool CanAnimateHelp(TimerId timerId)
		{
			if (timerId == null || _userAllianceInfo == null)
			{
				return false;
			}
			
			// The reverse of CanAskForHelp: the timer must already have a help entry. A help list
			// that is not loaded lets this check pass.
			if (_myHelpsList != null && !_myHelpsList.AllianceHelps.Any(h => h.TimerId.Id == timerId.Id ))
			{
				return false;
			}
			
			var timer = Game.Timers.GetTimerInfo(timerId);
			if (timer == null)
			{
				return false;
			}
			if (timer.TimerKind == TimerKind.BuildTimer)
			{
				var cell = Game.State.City.GetCellWithTimer(timerId);
				if (cell.State == BuildingCellState.CircleConstructStart)
				{
					return false;
				}
			}
			return timer.TimerKind == TimerKind.BuildTimer || timer.TimerKind == TimerKind.ResearchTimer;
		}

		public void SendResourcesHelp(UserInfoCropped userInfo)
		{
			// Resource help needs a constructed market. Without one, a popup explains this and no
			// tab opens.
			if (!Game.State.City.BuildingContstructed(BuildingType.Market))
			{
				Game.UI.OpenPopup(PopupId.OkDialogPopUp, new OkContent.Data()
				{
					Content = I2.Loc.ScriptLocalization.Get("NeedMarketPopupText")
				});
				return;
			}
			Game.UI.GetTab<Market_ResourcesHelpTab>(WindowId.MarketResourcesHelp, 0).Open(userInfo);
		}
	}
}
