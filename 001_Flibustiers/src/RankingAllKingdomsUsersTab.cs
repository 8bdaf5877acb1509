/*
 * Shows a paged, endlessly scrolling ranking of top users; each RequestData call fetches one page
 * and appends its rows to _items. When the server reports more rows, a PageLoaderData entry goes
 * after them, and GetItemType tells user rows (0) from that loader row (1). The user's own id is
 * refreshed on every activation so InitItem can mark their row. The list itself reloads only on
 * the first opening.
 */
using System.Collections.Generic;
using Binding;
using static Flibustiers.Client.Assets.System.Core.Game;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs;
using I2.Loc;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;

public class RankingAllKingdomsUsersTab : AInfinityPagerTab<RankingUsersTabItem>
{
    private UserId _myUserId;

    private const string DefaultRank = "999+";
    
    [Bindable]
    private string MyPosition { get; set;}

    public override void Open()
    {
        _items.Clear();
        _currentPage = 1;
        OpenWindow();
    }
    
    protected override void ActivateCore(object data)
    {
        _myUserId = State.StartUserInfo.UserId;
        if (IsFirstTimeOpened == false)
            return;

        _items.Clear();
        _currentPage = 1;
        _infiniteScroll.RebuildContent();
        Canvas.ForceUpdateCanvases();
        RequestData();
        IsFirstTimeOpened = false;
    }
    
    public override void RequestData()
    {
        int limit = _itemsPerPage;
        const int defaultKingdom = 0;
        // Pages are 1-based: page 3 with 20 per page starts at 40 and asks for 20 rows.
        int start = (_currentPage * _itemsPerPage) - _itemsPerPage;
        RequestRange range = new RequestRange()
        {
            Start = start,
            Limit = limit,
            Kingdom = defaultKingdom,
        };
        
        Flibustiers.Client.Assets.System.Core.Game.Rpc.GetTopUsers(range).Then(responce =>
        {
            // RemoveLoaderFromList runs before the new rows are appended.
            RemoveLoaderFromList();
            var lst = new List<object>();
            responce.TopUsers.ForEach(item => lst.Add(item));
            _items.AddRange(lst);
            if(responce.HasMore)
                _items.Add(new PageLoader.PageLoaderData());
            
            _infiniteScroll.RefreshContent();
            // The server's position is 0-based, so 0 shows as 1; a negative value shows the 999+
            // text.
            MyPosition = responce.MyLevel >= 0 ? (responce.MyLevel + 1).ToString() : DefaultRank;
            RebindAll();
        });
    }
    
    protected override void InitItem(RankingUsersTabItem item, int index)
    {
        var model = _items[index] as UserInfoCropped;
        // Rank is the 1-based list position; the last argument is true only for the current user's
        // row.
        item.Init(model, index + 1, model.UserId.Equals(_myUserId));
    }
    
    public override int GetItemCount()
    {
        return _items.Count;
    }
    
    public override int GetItemType(int index)
    {
        return _items[index].GetType() == typeof(UserInfoCropped) ? 0 : 1;
    }   
}
