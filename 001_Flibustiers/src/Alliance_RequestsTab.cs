using System.Linq;
using Flibustiers.Client.Assets.System.Core;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using Void = BelneVo.Flibustiers.Common.Api.Void;

/// <summary>
/// The requests tab of the AllianceCreate window (TabId.Alliance_RequestsTab) for a player with no
/// alliance: the alliances' invitations to the player, to accept or decline, then the player's own
/// entry requests, to recall. It reloads when the player's invitation or request counts change.
/// </summary>
public class Alliance_RequestsTab : AnItemsTab
{
    [SerializeField] private Alliance_RequestItem _itemPrefab;

    [Binding.Bindable]
    private bool HaveRequests { get; set; }

    protected override void ActivateCore(object data)
    {
        MakeBindReadyAndRebindAll();
        GetRequests();
        Game.State.AlliancesManager.SubscribeUserInvitesChanged(Lifetime, GetRequests);
        Game.State.AlliancesManager.ListenOnSentSubmissionRequestsChanged(Lifetime, GetRequests);
    }

    private void GetRequests()
    {
        Game.Rpc.GetAllianceInvites(Void.Instance).Then(list =>
        {
            var rows = list.IncomingRequests.Select(invite => (invite, incoming: true))
                .Concat(list.OutcomingRequests.Select(invite => (invite, incoming: false))).ToList();
            HaveRequests = rows.Count > 0;
            RefillItems(_itemPrefab, rows, (item, row) => item.Initialize(row.invite, row.incoming));
            RebindAll();
        });
    }
}
