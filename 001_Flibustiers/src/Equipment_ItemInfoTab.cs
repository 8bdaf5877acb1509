/*
 * Shows one equipment item with its gem slots, boosts and set boosts, and offers equip/unequip and
 * dismantle actions. Open looks the item up live by uid, and OpenInfo shows a passed item
 * read-only. Both send a Data payload to ActivateCore, which calls RenewPage. RenewPage sets _item
 * and _itemId, which the bindable properties and subclasses read, so it must run before any
 * rebind. Hero changes only rebind, refreshing the lock state; in live mode equipment deltas that
 * contain this item re-render the page.
 */
using System.Collections.Generic;
using System.Linq;
using Binding;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Core.Extensions;
using I2.Loc;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;

public class Equipment_ItemInfoTab : ATab
{
    [SerializeField] protected Equipment_ItemWidget _equipmentItemWidget;
    [SerializeField] protected BoostsPanel _boostsPanel;
    [SerializeField] protected BoostsPanel _setBoostsPanel;
    [SerializeField] protected List<GenericItemWidget> _gems;

    /// <summary>
    /// Both are set only by RenewPage and read by every bindable below.
    /// </summary>
    protected EquipmentItem _item;
    protected ItemId _itemId;

    [Bindable]
    protected bool IsItemOnSet => Game.State.Inventory.IsItemInSet(_itemId.CroppedId);

    /// <summary>
    /// Info mode never counts the hero as on a march.
    /// </summary>
    [Bindable]
    protected bool IsHeroOnMarch => Game.State.Hero.InMarch && !IsInfo;
    
    /// <summary>
    /// Locked only when the hero is on a march and this item is equipped.
    /// </summary>
    [Bindable]
    protected bool IsEquipmentLocked => IsHeroOnMarch && _item.IsEquipped;
    
    [Bindable]
    protected string WarningText => IsEquipmentLocked ? ScriptLocalization.HeroIsOutOfTown : ScriptLocalization.EquipWhenHeroOnAMarchContent;
    
    [Bindable]
    protected string EquipButtonText => _item.IsEquipped ? ScriptLocalization.RemoveItem : ScriptLocalization.EquipItem;

    [Bindable]
    protected bool CanDismantle
    {
        get
        {
            var craftData = Game.Data.GetCraftRecipeDescriptor(_itemId.CroppedId);

            return craftData != null && craftData.CroppedIngredientIds.Any(s => !string.IsNullOrEmpty(s));
        }
    }

    [Bindable]
    public bool IsInfo { get; protected set; }

    public void Open(EquipmentItemUid itemUid)
    {
        OpenWindow(new Data
        {
            Item = Game.State.Equipment.GetEx(itemUid),
            IsInfo = false
        });
    }

    public void OpenInfo(EquipmentItem item)
    {
        OpenWindow(new Data
        {
            Item = item,
            IsInfo = true
        });
    }

    protected override void ActivateCore(object data)
    {
        // Data of another type leaves _itemId as before, and the title is taken from it.
        if (data is Data dataObject)
        {
            IsInfo = dataObject.IsInfo;
            RenewPage(dataObject.Item);
        }

        ParentWindow.SetLocalizedTitle(_itemId.GetLocalizedName());

        // Read-only views get no equipment listener, so they show the item exactly as passed.
        if (!IsInfo)
        {
            Game.State.Equipment.ListenForChange(Lifetime, RenewOnEquipmentChange);
        }

        Game.State.Hero.ListenHeroChange(Lifetime, OnHeroChanged);
    }

    protected void RenewOnEquipmentChange(EquipmentInventoryDelta equipmentInventoryDelta)
    {
        // Items are matched by Uid, and deltas for other items are ignored.
        var itemDelta = equipmentInventoryDelta.Delta.FirstOrDefault(item => item.Item.UID.Uid == _item.UID.Uid);
        if (itemDelta is null)
            return;
        
        RenewPage(itemDelta.Item);
    }

    protected void OnHeroChanged(HeroInfo heroInfo)
    {
        RebindAll();
    }

    protected void RenewPage(EquipmentItem item)
    {
        // In live mode the stored copy is looked up by UID instead of using the passed object. If
        // that lookup yields null, nothing else on the page changes.
        _item = IsInfo ? item : Game.State.Equipment.GetEx(item.UID);

        if (!(_item is null))
        {
            _itemId = new ItemId(_item.EquipmentDescriptorWithLevelCroppedId);

            // With no widget assigned, it returns after setting _itemId, skipping the slots,
            // boosts and RebindAll.
            if (_equipmentItemWidget == null) return;
            
            // Widget index i shows the inserted gem whose SlotNumber equals i, and empty slots are
            // hidden.
            for (var i = 0; i < _gems.Count; i++)
            {
                var gem = _item.InsertedGems.FirstOrDefault(insertedGem => insertedGem.SlotNumber == i);
                if (!(gem is null))
                {
                    _gems[i].Init(new ItemId(gem.GemId.Id), false, true);
                    _gems[i].MakeBindReadyAndRebindAll();
                    _gems[i].gameObject.SetActive(true);
                }
                else
                {
                    _gems[i].gameObject.SetActive(false);
                }
            }

            _equipmentItemWidget.Init(_item);
            _boostsPanel.Initialize(_item.GetAllProvidedBoosts(Game.Data).Boosts);

            // Set boosts come from the set's first level only.
            if (IsItemOnSet)
            {
                var itemDescriptor = Game.Data.GetEquipmentItemDescriptor(_itemId.CroppedId);
                var setDescriptor = Game.Data.GetEquipmentSetDescriptor(itemDescriptor.CroppedSetId);
                _setBoostsPanel.Initialize(setDescriptor.Levels[0].ProvidedBoosts);
            }

            RebindAll();
        }
    }

    protected void SetItemWidget(BoostItemWidget itemWidget, SimpleBoostValue boost)
    {
        itemWidget.Initialize(boost);
    }

    /// <summary>
    /// Locked shows a notice popup. Unequipping fires the RPC without awaiting it, while a
    /// successful equip opens the Equipment tab of the hero house window.
    /// </summary>
    public void Equip()
    {
        if (IsEquipmentLocked)
        {
            Game.UI.OpenPopup(PopupId.OkDialogPopUp,
                new OkContent.Data
                {
                    Content = ScriptLocalization.EquipWhenHeroOnAMarchContent, Title = ScriptLocalization.AttentionTitle
                });
        }
        else if (_item.IsEquipped)
        {
            Game.Rpc.UnequipItem(_item.UID);
        }
        else
        {
            Game.Rpc.EquipItem(_item.UID).Then(responce =>
            {
                Game.UI.GetTab(WindowId.HeroHouseWide, (int)MenuButton.Equipment).Open();
            });
        }
    }

    public void Dismantle()
    {
        // DismantleItem runs only if the player accepts the dialog.
        Game.UI.OpenPopup(PopupId.YesNoDialogPopUp,
            new YesNoContent.Data
            {
                Content = ScriptLocalization.DismantleContent,
                Title = ScriptLocalization.AttentionTitle,
                AcceptEvent = DismantleItem
            });
    }

    protected void DismantleItem()
    {
        Game.Rpc.DismantleItem(_item.UID).Then(responce =>
        {
            // On failure the error id is shown, and on success the window navigates back.
            if (!responce.Result)
                Game.UI.Manager.ShowError(responce.ErrorMessageId);
            else
                Game.UI.Manager.Back(true);
        });
    }

    public void Help()
    {
        Game.UI.OpenPopup(PopupId.NotEnoughGemsPopup, null);
    }

    protected class Data
    {
        public EquipmentItem Item;
        public bool IsInfo;
    }
}
