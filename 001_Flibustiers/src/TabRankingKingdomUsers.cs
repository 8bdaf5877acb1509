/*
 * Kingdom leaderboard as a paged, infinite-scroll list. RequestData asks the server for one page
 * of top users in the player's home kingdom and appends them to _items. It adds a loader entry
 * when the server has more pages, and also updates the player's own position text. GetItemType
 * tells user rows from the loader entry. RankingUsersTabItem fills one row's texts and flags from
 * a user record.
 */
using System;
using System.Collections.Generic;
using Binding;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs;
using Flibustiers.Client.System.Core.Extensions;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityEngine.UI;

using UserInfoExtension = Flibustiers.Client.Assets.System.Core.Extensions.UserInfoEx;

public class RankingKingdomUsersTab : AInfinityPagerTab<RankingUsersTabItem>
{
    /// <summary>
    /// Granularity used to round the "N+" position shown when the player is not ranked within the
    /// loaded range.
    /// </summary>
    private const int ServerCacheSize = 100;

    private UserId _myUserId;

    [Bindable]
    private string MyPosition { get; set; }

    public override void Open()
    {
        // Reopening resets the list to page 1 before the window opens.
        _items.Clear();
        _currentPage = 1;
        OpenWindow();
    }

    protected override void ActivateCore(object data)
    {
        _myUserId = Game.State.StartUserInfo.UserId;

        // Only the first activation clears the list, rebuilds the scroll content and loads the
        // first page; later activations keep the loaded data.
        if (IsFirstTimeOpened)
        {
            _items.Clear();
            _currentPage = 1;
            _infiniteScroll.RebuildContent();
            Canvas.ForceUpdateCanvases();
            RequestData();
            IsFirstTimeOpened = false;
        }
    }

    public override void RequestData()
    {
        int limit = _itemsPerPage;
        // Pages are 1-based: page 3 with 20 items per page gives offset 40.
        int offset = _currentPage * _itemsPerPage - _itemsPerPage;

        var request = new RequestRange
        {
            Start = offset,
            Limit = limit,
            Kingdom = Game.State.StartUserInfo.NativeKingdomId,
        };

        Game.Rpc.GetTopUsers(request).Then(responce =>
        {
            // Removes the loader entry left by the previous page before the new rows are appended.
            RemoveLoaderFromList();

            var lst = new List<object>();
            responce.TopUsers.ForEach(item =>
            {
                lst.Add(item);
            });

            _items.AddRange(lst);

            if (responce.HasMore)
            {
                _items.Add(new PageLoader.PageLoaderData());
            }

            _infiniteScroll.RefreshContent();
            MyPosition = GetMyPosition(responce.MyLevel, offset, limit);
            RebindAll();
        });
    }

    /// <summary>
    /// A non-negative myLevel is a 0-based rank, so 0 shows "1". Otherwise the text is at least
    /// "100+", rounded down to a multiple of 100 from offset+limit: 200+50 = 250 shows "200+",
    /// while 0+50 stays "100+".
    /// </summary>
    private string GetMyPosition(int myLevel, int currentOffset, int limit)
    {
        if (myLevel >= 0)
        {
            return (myLevel + 1).ToString();
        }

        int pos = ServerCacheSize;
        int newPosition = currentOffset + limit;

        if (newPosition > ServerCacheSize)
        {
            pos = newPosition / ServerCacheSize * ServerCacheSize;
        }

        return pos + "+";
    }

    protected override void InitItem(RankingUsersTabItem item, int index)
    {
        UserInfoCropped userInfo = _items[index] as UserInfoCropped;

        // A row's rank is its list index plus one, and it is marked as the player's own when the
        // UserId matches.
        item.Init(userInfo, index + 1, userInfo.UserId.Equals(_myUserId));
    }

    public override int GetItemCount()
    {
        return _items.Count;
    }

    public override int GetItemType(int index)
    {
        // 0 marks a user row; any other entry, such as the page loader, is type 1.
        return _items[index].GetType() == typeof(UserInfoCropped) ? 0 : 1;
    }
}

public class RankingUsersTabItem : APropertyBindableBehaviour
{
    [SerializeField] private Image _imageAvatar;
    [SerializeField] private Text _textName;
    [SerializeField] private Text _textInfuence;
    [SerializeField] private Text _kingdomName;

    private long _position;
    private String _allianceName = string.Empty;

    [Bindable]
    private string _positionString { get; set; }

    [Bindable(ReturnType = typeof(RankingPlace))]
    private Enum LadderRankingPlace
    {
        get
        {
            // Positions 1 to 3 cast directly to RankingPlace; all higher positions map to Other.
            return _position <= 3 ? (RankingPlace)_position : RankingPlace.Other;
        }
    }

    [Bindable]
    private UserInfoCropped UserInfo { get; set; }

    [Bindable]
    private bool HasAlliance { get; set; }

    [Bindable]
    private bool ItsMe { get; set; }

    public void Init(UserInfoCropped userInfo, long position, bool itsMe = false)
    {
        UserInfo = userInfo;
        ItsMe = itsMe;

        HasAlliance = userInfo.AllianceInfo != null ? true : false;

        _allianceName = string.Empty;

        _position = position;

        if (HasAlliance)
        {
            // Members of an alliance get its name in brackets, followed by a space, in front of
            // their user name.
            _allianceName = $"[{userInfo.AllianceInfo.AllianceName}] ";
        }

        _textName.text = _allianceName + userInfo.UserName;
        _kingdomName.text = UserInfoExtension.GetKingdomName(userInfo);
        _textInfuence.text = userInfo.Influence.ToCommaString();
        _positionString = position.ToString();

        MakeBindReadyAndRebindAll();
    }

    public void ShowUserInfo()
    {
        UserInfoExtension.ShowInfo(UserInfo);
    }
}
