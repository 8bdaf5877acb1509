/*
 * Fills a panel with one item widget per entry of a loot bag and lets clicks toggle a name preview
 * on one widget at a time.
 */
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;

public class BankBundleContentPanel : AnItemsPanel
{
    public void Initialize(LootBag lootBag)
    {
        _lootBag = lootBag;
        MakeBindReadyAndRebindAll();
        if (lootBag != null)
        {
            RefillItems(_itemPrefab, lootBag.Items, SetItemWidget, null, -1);
        }
    }

    private void SetItemWidget(GenericItemWidget widget, InventoryItem slot)
    {
        widget.Init(slot, false, false);
        // Example: A is open and B is clicked, so A takes B's old false and closes while B opens;
        // clicking B again just toggles it shut.
        widget.Click += delegate()
        {
            if (_previewedWidget != null)
            {
                _previewedWidget.IsNamePreviewOpened = widget.IsNamePreviewOpened;
            }
            widget.IsNamePreviewOpened = !widget.IsNamePreviewOpened;
            _previewedWidget = widget;
        };
    }

    [SerializeField]
    private GenericItemWidget _itemPrefab;

    private GenericItemWidget _previewedWidget;

    private LootBag _lootBag;
}
