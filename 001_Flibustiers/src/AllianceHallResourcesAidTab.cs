/*
 * Lists the player's alliance members as resource-aid entries for one hall, under rank headers
 * from Superadmin down to Midshipman. Open stores the hall id before opening, so every entry built
 * later is tied to that hall. Activation clears the search text, asks the server for members,
 * caches the online list and fills the container when the reply arrives. Search rebuilds the
 * entries from that cached list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static Flibustiers.Client.Assets.System.Core.Game;
using Flibustiers.Client.System.Scripts.Components.GUI;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using Flibustiers.Client.Assets.System.Core;

public class AllianceHallResourcesAidTab : AnItemsTab
{
    [SerializeField]
    private GenericAllianceMemberWidget MemberPrefab;
    [SerializeField]
    private AllianceRankItem RankPrefab;
    
    /// <summary>
    /// Set only in the server callback; Search filters this cached copy instead of asking the
    /// server again.
    /// </summary>
    private List<UserInfoOnlineStatus> _list;
    private AllianceHallId _hallId;
    
    [Binding.Bindable]
    private string SearchText { get; set; }

    public void Open(object data, AllianceHallId hallId)
    {
        // Stored before OpenWindow so the entries built after activation receive this hall.
        _hallId = hallId;
        OpenWindow(data);
    }

    protected override void ActivateCore(object data)
    {
        SearchText = string.Empty;
        // With no alliance, no request is sent and the container is not refilled.
        if (Game.State.AlliancesManager.UserAllianceInfo != null)
            Rpc.GetAllianceMembers(Game.State.AlliancesManager.UserAllianceInfo.AllianceId).Then(
                (list) =>
                {
                    _list = list.MembersOnline;
                    FillMembersList(_list);
                });
        // Runs without waiting for the reply; the member list fills in later from the callback.
        MakeBindReadyAndRebindAll();
    }

    private void FillMembersList(List<UserInfoOnlineStatus> list)
    {
        // Clearing first keeps repeated fills, such as each search, from stacking duplicate
        // entries.
        ClearContainer(_itemsContainer);
        
        // A header is spawned for each of the four ranks even when no member holds that rank.
        this.SpawnWidget<AllianceRankItem>(ItemsContainer, RankPrefab).Init(AllianceMemberRank.Superadmin);
        this.FillItems<GenericAllianceMemberWidget, UserInfoOnlineStatus>(MemberPrefab,
            list.Where(x => x.MembersInfo.Rank == AllianceMemberRank.Superadmin),
            (item, data) =>
            {
                item.InitForAllianceHallHelp(data, _hallId);
            });
        
        this.SpawnWidget<AllianceRankItem>(ItemsContainer, RankPrefab).Init(AllianceMemberRank.Admiral);
        this.FillItems<GenericAllianceMemberWidget, UserInfoOnlineStatus>(MemberPrefab,
            list.Where(x => x.MembersInfo.Rank == AllianceMemberRank.Admiral),
            (item, data) =>
            {
                item.InitForAllianceHallHelp(data, _hallId);
            });
        
        this.SpawnWidget<AllianceRankItem>(ItemsContainer, RankPrefab).Init(AllianceMemberRank.Lieutenant);
        this.FillItems<GenericAllianceMemberWidget, UserInfoOnlineStatus>(MemberPrefab,
            list.Where(x => x.MembersInfo.Rank == AllianceMemberRank.Lieutenant),
            (item, data) =>
            {
                item.InitForAllianceHallHelp(data, _hallId);
            });
        
        this.SpawnWidget<AllianceRankItem>(ItemsContainer, RankPrefab).Init(AllianceMemberRank.Midshipman);
        this.FillItems<GenericAllianceMemberWidget, UserInfoOnlineStatus>(MemberPrefab,
            list.Where(x => x.MembersInfo.Rank == AllianceMemberRank.Midshipman),
            (item, data) =>
            {
                item.InitForAllianceHallHelp(data, _hallId);
            });
    }

    public void Search()
    {
        // Empty text shows the full list. Otherwise the match is a case-sensitive substring test,
        // so "Jack" finds "BlackJack" but "jack" does not.
        if (_list == null)
            return;
        FillMembersList(string.IsNullOrEmpty(SearchText) ? _list : _list.FindAll(m => m.MembersInfo.UserName.Contains(SearchText)));
    }
}
