/*
 * Serves as a setup target for a collection binder. It sets up each GenericItemWidget copy from
 * its data as an equipment item, inventory item, slot item or, otherwise, an ItemId, and then
 * rebinds the widget. Equipment clicks open the wide equipment info tab for the item's UID. All
 * other kinds toggle a name preview and remember the last clicked widget in _previewedWidget, so
 * that one preview is shared between the widgets.
 */
using BelneVo.Flibustiers.Common.Api;
using static Flibustiers.Client.Assets.System.Core.Game;
using UnityEngine;

namespace Binding
{
    public class CollectionInventoryItemSetup : MonoBehaviour
    {
        private GenericItemWidget _previewedWidget;

        public void SetupInventoryItem(GameObject obj, object data, bool isNew)
        {
            var itemComp = obj.GetComponent<GenericItemWidget>();
            
            if (data is EquipmentItem) {
                var equipmqntItem = data as EquipmentItem;
                itemComp.Init(equipmqntItem);
                itemComp.Click = () => ((Equipment_ItemInfoTab) UI.GetTab(WindowId.EquipmentItemInfoWide)).Open(equipmqntItem.UID);
                itemComp.MakeBindReadyAndRebindAll();
            }
            else if(data is InventoryItem)
            {
                var inventoryItem = data as InventoryItem;
                itemComp.Init(inventoryItem);
                itemComp.Click = () =>
                {
                    // The previously clicked widget takes this widget's old preview state before
                    // this one flips. If the old widget was open and this one closed, the old one
                    // closes and this one opens. Clicking the same widget twice just toggles it.
                    if (_previewedWidget != null) {
                        _previewedWidget.IsNamePreviewOpened = itemComp.IsNamePreviewOpened;
                    }
                    itemComp.IsNamePreviewOpened = !itemComp.IsNamePreviewOpened;
                    _previewedWidget = itemComp;
                };
                itemComp.MakeBindReadyAndRebindAll();
            }
            else if(data is SlotItem)
            {
                var slotItem = data as SlotItem;
                itemComp.Init(slotItem);
                itemComp.Click = () =>
                {
                    if (_previewedWidget != null) {
                        _previewedWidget.IsNamePreviewOpened = itemComp.IsNamePreviewOpened;
                    }
                    itemComp.IsNamePreviewOpened = !itemComp.IsNamePreviewOpened;
                    _previewedWidget = itemComp;
                };
                itemComp.MakeBindReadyAndRebindAll();
            }
            else
            {
                // Any data that is not one of the three item types is unboxed as an ItemId, so
                // other types throw an InvalidCastException here.
                var itemId = (ItemId) data;
                itemComp.Init(itemId, false, true);
                itemComp.Click = () =>
                {
                    if (_previewedWidget != null) {
                        _previewedWidget.IsNamePreviewOpened = itemComp.IsNamePreviewOpened;
                    }
                    itemComp.IsNamePreviewOpened = !itemComp.IsNamePreviewOpened;
                    _previewedWidget = itemComp;
                };
                itemComp.MakeBindReadyAndRebindAll();
            }
        }
    }
}
