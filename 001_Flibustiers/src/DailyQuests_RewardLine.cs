/*
 * Shows one reward item as a bindable line, with its icon, localized name and count read from the
 * item set through Item.
 */
using Binding;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;

public class DailyQuests_RewardLine : APropertyBindableBehaviour
{
    private InventoryItem _item;

    [Bindable]
    private AsyncSprite RewardSprite => _item.LoadIcon();

    [Bindable]
    private string RewardName => _item.GetLocalizedName();

    [Bindable]
    private string RewardCount => _item.Count.ToResourceString();

    public InventoryItem Item
    {
        set
        {
            _item = value;
            // A null item is stored without binding, since every bound getter dereferences it.
            if (_item != null) MakeBindReadyAndRebindAll();
        }
    }
}
