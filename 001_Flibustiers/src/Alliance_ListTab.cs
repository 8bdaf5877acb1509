using Flibustiers.Client.Assets.System.Core;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;

/// <summary>
/// The alliance list tab of the AllianceCreate and Alliance windows (TabId.Alliance_ListTab): the
/// alliances whose name holds the search text, each row an alliance info widget whose buttons join an
/// open alliance or ask to enter one that admits with approval.
/// </summary>
public class Alliance_ListTab : AnItemsTab
{
    private const int PageSize = 50;

    [SerializeField] private GenericAllianceInfoWidget _itemPrefab;

    [Binding.Bindable]
    private string SearchText { get; set; } = string.Empty;

    [Binding.Bindable]
    private bool HaveAlliances { get; set; }

    protected override void ActivateCore(object data)
    {
        MakeBindReadyAndRebindAll();
        Search();
    }

    public void Search()
    {
        var request = new GetAlliancesRequest { SearchKeyWord = SearchText ?? string.Empty, Start = 0, Limit = PageSize };
        Game.Rpc.GetAlliancesListExtended(request).Then(list =>
        {
            HaveAlliances = list.List.Count > 0;
            RefillItems(_itemPrefab, list.List, (item, info) => item.Initialize(info, true, false));
            RebindAll();
        });
    }
}
