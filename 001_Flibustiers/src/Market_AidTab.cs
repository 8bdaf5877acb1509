/*
 * Shows the player's online alliance members for sending help, grouped under one rank header each
 * for Leader, CoLeader, Officer and Member. Each group is ordered by influence from highest to
 * lowest. Activation fetches the member list once and caches it in _list, and Search redraws from
 * that cache, filtered by name. Bindables tell the view whether the player has no alliance and
 * whether a free march slot exists.
 */
using DG.Tweening;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts.Components.GUI;
using I2.Loc;
using BelneVo.Flibustiers.Common.Api;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class Market_AidTab : AnItemsTab
{
    [SerializeField]
    private GenericAllianceMemberWidget MemberPrefab;
    [SerializeField]
    private AllianceRankItem RankPrefab;
    /// <summary>
    /// Online members from the last fetch. It stays null until the request completes, and Search
    /// does nothing until then.
    /// </summary>
    private List<UserInfoOnlineStatus> _list;

    [Binding.Bindable]
    private string SearchText { get; set; }
    [Binding.Bindable]
    private bool NotInClan { get { return Game.State.AlliancesManager.UserAllianceInfo == null; } }
    [Binding.Bindable]
    private bool CanSendCaravan
    {
        get
        {
            return Game.State.MapManager.Context.UserMarches.AvailableMarchesCount > 0;
        }
    }

    public void Open(object data)
    {
        ActivateCore(data);
    }

    protected override void ActivateCore(object data)
    {
        SearchText = string.Empty;
        // Outside an alliance no request is made, so the container stays empty and NotInClan
        // drives the view.
        if (Game.State.AlliancesManager.UserAllianceInfo != null)
        {
            Game.Rpc.GetAllianceMembers(Game.State.AlliancesManager.UserAllianceInfo.AllianceId).Then(list =>
            {
                _list = list.MembersOnline;
                FillMembersList(_list);
            });
        }
        // March changes can alter AvailableMarchesCount, so everything is rebound to refresh
        // CanSendCaravan for as long as the tab's Lifetime lasts.
        Game.State.MapManager.Context.UserMarches.SubscribeOnChanged(Lifetime, marchId =>
            {
                RebindAll();
            });
        MakeBindReadyAndRebindAll();
    }

    private void FillMembersList(List<UserInfoOnlineStatus> list)
    {
        ClearContainer(_itemsContainer);

        // A rank header is spawned even when no member holds that rank, so all four headers appear
        // in this fixed order.
        SpawnWidget(ItemsContainer, RankPrefab).Init(AllianceMemberRank.Leader);
        FillItems(MemberPrefab, list.Where(x => x.MembersInfo.Rank == AllianceMemberRank.Leader).OrderByDescending(user => user.MembersInfo.Influence), (item, data) =>
        {
            item.InitForHelp(data);
        });

        SpawnWidget(ItemsContainer, RankPrefab).Init(AllianceMemberRank.CoLeader);
        FillItems(MemberPrefab, list.Where(x => x.MembersInfo.Rank == AllianceMemberRank.CoLeader).OrderByDescending(user => user.MembersInfo.Influence), (item, data) =>
        {
            item.InitForHelp(data);
        });

        SpawnWidget(ItemsContainer, RankPrefab).Init(AllianceMemberRank.Officer);
        FillItems(MemberPrefab, list.Where(x => x.MembersInfo.Rank == AllianceMemberRank.Officer).OrderByDescending(user => user.MembersInfo.Influence), (item, data) =>
        {
            item.InitForHelp(data);
        });

        SpawnWidget(ItemsContainer, RankPrefab).Init(AllianceMemberRank.Member);
        FillItems(MemberPrefab, list.Where(x => x.MembersInfo.Rank == AllianceMemberRank.Member).OrderByDescending(user => user.MembersInfo.Influence), (item, data) =>
        {
            item.InitForHelp(data);
        });
    }

    public void Search()
    {
        if (_list == null)
            return;
        // An empty or null search shows the whole cached list. Otherwise string.Contains does an
        // ordinal, case-sensitive substring match, so "ann" finds "Joanna" but not "Anna".
        FillMembersList(string.IsNullOrEmpty(SearchText) ? _list : _list.FindAll(m => m.MembersInfo.UserName.Contains(SearchText)));
    }
}
