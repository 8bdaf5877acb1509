/*
 * Shows the alliance battle reports as an infinite scrolling list, loaded page by page from the
 * reports manager and drawn with Alliance_ClansmenBattleItem rows.
 */
using System.Linq;
using Binding;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Core.Extensions;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs;
using Flibustiers.Client.System.Core.Extensions;
using I2.Loc;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;

public class Alliance_ClansmensBattlesTab : AInfinityPagerTab<Alliance_ClansmenBattleItem>
{
    [Bindable]
    private bool _haveReports => _items.Count > 0;

    protected override void ActivateCore(object data)
    {
        // Only forward navigation resets the list: the cache is cleared and paging restarts at
        // page 1, while returning to the tab keeps the reports already loaded.
        if (HistoryMovingForward)
        {
            Game.State.ReportsManager.ClearCache(ReportsManager.ReportType.alliance);
            _currentPage = 1;
            _infiniteScroll.RebuildContent();
            RequestData();
            MakeBindReadyAndRebindAll();
        }

        base.ActivateCore(data);
    }

    public override void RequestData()
    {
        var itemsCount = _itemsPerPage;
        // Zero-based offset of the page; for example, page 3 with 20 items per page gives 3*20-20
        // = 40.
        var from = _currentPage * _itemsPerPage - _itemsPerPage;
        Game.State.ReportsManager.LoadReports(ReportsManager.ReportType.alliance, from, itemsCount)
            .Then(o =>
            {
                // The list is rebuilt from the whole alliance report cache rather than from this
                // response alone, and a loader entry is appended last when more pages exist.
                _items.Clear();
                Game.State.ReportsManager.AllianceReportsCache.ForEach(item =>
                {
                    _items.Add(item);
                });

                if (o.HasMore)
                {
                    _items.Add(new PageLoader.PageLoaderData());
                }

                _infiniteScroll.RefreshContent();
                RebindAll();
            });
    }

    protected override void InitItem(Alliance_ClansmenBattleItem item, int index)
    {
        item.Init(_items[index] as ReportWrapperWithId);
    }
}
