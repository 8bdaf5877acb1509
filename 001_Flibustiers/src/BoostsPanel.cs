/*
 * Fills a panel with boost widgets through the inherited RefillItems with a layout separator.
 * Simple boosts are first merged by kind, and upgrade boosts are shown one widget per entry.
 */
using System.Collections.Generic;
using System.Linq;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;

public class BoostsPanel : AnItemsPanel
{
    public void Initialize(IEnumerable<SimpleBoostValue> boosts)
    {
        // Boosts of the same Kind become one entry, so two boosts of kind K with values 5 and 10
        // yield a single K boost of 15. Each Value passes through int for the sum, and the total
        // is converted back to ulong.
        IEnumerable<SimpleBoostValue> items = from boostsGrp in boosts.GroupBy((SimpleBoostValue boost) => boost.Kind)
                                              select new SimpleBoostValue
                                              {
                                                  Kind = boostsGrp.Key,
                                                  Value = (ulong)boostsGrp.Sum((SimpleBoostValue g) => (int)g.Value)
                                              };
        RefillItems(_itemPrefab, items, SetItemWidget, _layoutSeparator, -1);
    }

    private void SetItemWidget(BoostItemWidget boostItemWidget, SimpleBoostValue boost)
    {
        boostItemWidget.Initialize(boost);
    }

    public void Initialize(IEnumerable<UpgradeBoostValue> boosts)
    {
        RefillItems(_itemPrefab, boosts, SetItemUpgradeWidget, _layoutSeparator, -1);
    }

    private void SetItemUpgradeWidget(BoostItemWidget boostItemWidget, UpgradeBoostValue boost)
    {
        boostItemWidget.Initialize(boost);
    }

    [SerializeField]
    protected BoostItemWidget _itemPrefab;

    [SerializeField]
    protected GameObject _layoutSeparator;
}
