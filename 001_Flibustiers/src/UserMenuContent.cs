/*
 * Shows a player's details together with the actions available on that player: private messaging,
 * alliance resource or troop help, rank changes, expulsion and blacklisting. Show accepts three
 * payload kinds: a user id that is fetched from the server, a ready UserInfoCropped, or a
 * blacklist entry whose comment becomes editable. Nearly every bindable flag is computed from
 * _userInfo, so widgets must be rebound after it is set. The click handlers forward _userInfo to
 * other tabs, popups or managers.
 */
using System;
using Binding;
using Flibustiers.Client.Assets.System.Core.Extensions;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI.Kingdom;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs;
using I2.Loc;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using Core = Flibustiers.Client.Assets.System.Core;

public class UserMenuContent : PopupContent
{
    /// <summary>
    /// Static hook that CopyNameClick invokes with the shown user's name. Its subscribers receive
    /// the name from any instance.
    /// </summary>
    public static Action<string> OnCopyName;

    [SerializeField] private UserInfoWidget _userInfoWidget;

    
    private UserInfoCropped _userInfo;

    [Bindable]
    private string UserDetailInfo => !IsActive ? ScriptLocalization.LimboPlayerAway_Text : null;

    [Bindable]
    private string BlacklistComment { get; set; }

    [Bindable]
    private bool ShowUserDetailInfo => !string.IsNullOrEmpty(UserDetailInfo);

    [Bindable]
    private bool ShowCopyNameButton { get; set; }

    [Bindable]
    private bool ShowBlackListButton => !IsMyAllianceUser && IsActive;

    [Bindable]
    private bool IsUserBanned
        => _userInfo != null && Core.Game.State.MailContactsManager.IsUserBanned(_userInfo.UserId);

    [Bindable]
    private bool ShowAllianceManagmentButtons => IsMyAllianceUser && (CanChangeRank || CanExpelFromAlliance);

    [Bindable]
    private bool CanChangeRank => IsMyAllianceUser && Core.Game.State.AlliancesManager.CanChangeAllianceRank(_userInfo);

    [Bindable]
    private bool IsActive => _userInfo != null && _userInfo.IsActive;

    [Bindable]
    private bool CanExpelFromAlliance => IsMyAllianceUser && _userInfo.Rank != AllianceMemberRank.Chairman
                                         && Core.Game.State.AlliancesManager.AllianceActionIsAllowed(AllianceManagementActionType.DismissMember);

    [Bindable]
    private bool CanSendResources
    {
        // Sending resources needs a built market and a target in the player's alliance.
        get
        {
            if(!Core.Game.State.City.BuildingContstructed(BuildingType.Market)) return false;
            if (!IsMyAllianceUser) return false;
            return true;
        }
    }

    [Bindable]
    private bool CanSendReinforcement => IsMyAllianceUser;

    [Bindable]
    private bool CanSendMessage => true;

    [Bindable]
    private bool IsMyAlliance => IsMyAllianceUser;

    /// <summary>
    /// Requires _userInfo to be set. It is true when the player's current kingdom is their native
    /// kingdom.
    /// </summary>
    [Bindable]
    private bool IsMyKingdom => _userInfo.CurrentKingdomId == _userInfo.NativeKingdomId;

    private bool IsMyAllianceUser
        => _userInfo != null && Core.Game.State.AlliancesManager.IsMyAlliance(_userInfo.AllianceInfo);

    protected override void Show(object data)
    {
        // The id path rebinds later, in OnReceiveInfo, when the RPC resolves. base.Show receives
        // whatever _userInfo holds at this moment.
        if (data is UserId userId)
        {
            ShowCopyNameButton = true;
            Core.Game.Rpc.GetUserInfo(userId).Then(OnReceiveInfo);
            base.Show(_userInfo);
        }

        if (data is UserInfoCropped info)
        {
            ShowCopyNameButton = false;
            OnReceiveInfo(info);
            base.Show(info);
        }

        if (data is BannedUser blacklistEntry)
        {
            BlacklistComment = blacklistEntry.Comment;
            // Blacklist entries set _userInfo directly instead of going through OnReceiveInfo, and
            // refresh with RebindAll only.
            _userInfo = blacklistEntry.User;
            _userInfoWidget.Init(blacklistEntry.User);
            RebindAll();
            base.Show(blacklistEntry);
        }
    }

    private void OnReceiveInfo(UserInfoCropped userInfo)
    {
        _userInfo = userInfo;
        _userInfoWidget.Init(_userInfo);
        MakeBindReadyAndRebindAll();
        RebindAll();
    }

    public void CopyNameClick()
    {
        // The popup closes whether or not anything is subscribed.
        OnCopyName?.Invoke(_userInfo.UserName);
        CloseSelf();
    }

    public void SendMessageClick()
    {
        Core.Game.UI.GetTab<Chat_PrivateTab>(WindowId.PrivateChat).OpenWith(_userInfo.UserId);
    }


    public void UnBanUser()
    {
        // The popup closes only on success. Otherwise the error message id is shown in an OK
        // dialog.
        Core.Game.State.MailContactsManager.UnbanUser(_userInfo.UserId).Then(ack =>
        {
            if (ack.Result)
            {
                CloseSelf();
            }
            else
            {
                Core.Game.UI.OpenPopup(PopupId.OkDialogPopUp, new OkContent.Data {Content = ack.ErrorMessageId.ToString()});
            }
        });
    }

    public void BanUser()
    {
        Core.Game.State.MailContactsManager.BanUser(_userInfo.UserId, BlacklistComment).Then(ack =>
        {
            if (ack.Result)
            {
                CloseSelf();
            }
            else
            {
                Core.Game.UI.OpenPopup(PopupId.OkDialogPopUp, new OkContent.Data {Content = ack.ErrorMessageId.ToString()});
            }
        });
    }

    public void SaveBlacklistComment()
    {
        // Saving a comment sends BanUser again with the current BlacklistComment.
        BanUser();
    }

    public void SendResourcesClick()
    {
        Core.Game.State.AlliancesManager.SendResourcesHelp(_userInfo);
    }

    public void SendReinforcementClick()
    {
        // Opens the army selection tab for a reinforcement aimed at the user's location and id.
        Core.Game.UI.GetTab<ChooseArmyTab>(WindowId.ChooseArmy).OpenReinforcement(_userInfo.UserLocation, _userInfo.UserId);
    }

    public void UserToBlacklistClick()
    {
        Core.Game.UI.OpenPopup(PopupId.BanUserPopup, _userInfo);
    }

    public void ExpelFromAllianceClick()
    {
        Core.Game.UI.OpenPopup(PopupId.AllianceExpelMemberPopup, _userInfo);
    }


    public void ChangeRankClick()
    {
        Core.Game.UI.OpenPopup(PopupId.AllianceChangeMemberRankPopup, _userInfo);
    }

    public void ShowPlayerInfo()
    {
        _userInfo.ShowInfo();
    }
}
