/*
 * Shows the alliance hall list as a tab. Activation rebuilds one item per hall from the hall
 * manager and subscribes, for the tab's Lifetime, to rebuild again when any hall is captured. It
 * also fills the shield event widget when the calendar has one. As an IContentFiller it can also
 * serve items by index from the same cached hall list, reusing a passed object or instantiating
 * the prefab.
 */
using System.Collections.Generic;
using Flibustiers.Client.Assets.System.Core.Extensions;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts;
using BelneVo.Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityEngine.UI;
using Flibustiers.Client.Assets.System.Core;

public class AllianceHallListTab : ATab, IContentFiller
{
    [SerializeField] private AllianceHallListTabItem _itemPrefab;
    [SerializeField] private RectTransform _container;
    [SerializeField] private Events_TabBoostItem AHevent;

    private List<AllianceHallEssentialInfo>  _allianceHalls = new List<AllianceHallEssentialInfo>();

    protected override void ActivateCore(object data)
    {
        RefreshList();
        Game.State.AllianceHallManager.SubscribeOnAHCaptured(Lifetime, id => RefreshList());
        FillShieldEvent();
        // Marks the layout and then forces the rebuild, so the container's size reflects the newly
        // instantiated children in this frame rather than a later one.
        LayoutRebuilder.MarkLayoutForRebuild(_container);
        LayoutRebuilder.ForceRebuildLayoutImmediate(_container);
    }

    private void FillShieldEvent()
    {
        var shieldEvent = Game.State.EventsCalendarManager.GetShieldEvent();
        // With no shield event, AHevent keeps whatever CalendarEvent it already had.
        if (shieldEvent == null) return;
        AHevent.CalendarEvent = shieldEvent;
    }

    private void RefreshList()
    {
        // GetListItem and GetItemCount index into this field, so their indices follow the list
        // fetched by the last refresh.
        _allianceHalls = Game.State.AllianceHallManager.AllianceHalls;
        _container.ClearChilds();
        foreach (var ah in _allianceHalls)
        {
            var newItem = Instantiate(_itemPrefab, _container);
            newItem.Init(ah);
            newItem.gameObject.SetActive(true);
        }
    }
    
    public GameObject GetListItem(int index, int itemType, GameObject obj)
    {
        obj = obj ?? Instantiate(_itemPrefab.gameObject);
        var item = obj.GetComponent<AllianceHallListTabItem>();
        item.Init(_allianceHalls[index]);
        return obj;
    }

    public int GetItemCount()
    {
        return _allianceHalls.Count;
    }

    public int GetItemType(int index)
    {
        // Every row uses the single item type 0.
        return 0;
    }
}
