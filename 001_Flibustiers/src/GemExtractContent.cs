/*
 * Popup for a gem set in an equipment item, showing the gem and how many knives of high enough
 * rarity the player owns. Show takes the item and slot number, InitCard finds the gem in that slot
 * and counts matching knives, and the bound properties read those two results. The player can then
 * destroy the gem through the server or go to the purchase shop tab with the same data.
 */
using Binding;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts;
using Flibustiers.Client.System.Scripts.Components.GUI.Tabs;
using I2.Loc;
using JetBrains.Annotations;
using BelneVo.Flibustiers.Common.Api;
using System;
using System.Linq;
using UnityEngine;

public class GemExtractContent : PopupContent
{
    /// <summary>
    /// Equipment item and the slot number of the gem the popup works on.
    /// </summary>
    public class Data
    {
        public EquipmentItem Item;
        public int GemSlot;
    }

    [SerializeField] private GenericItemWidget _genericItemWidget = null;

    private Data _data;
    private ItemId _gem; //добываемый камень
    private int _knifeCount; //количество ножей 

    [Bindable]
    string Name { get { return _gem.GetLocalizedName(); } }

    [Bindable]
    string Count { get { return string.Format(ScriptLocalization.GemExtractKnifeCount, _knifeCount); } }    

    [Bindable]
    AsyncSprite Icon { get { return IconPreloader.LoadIcon(_gem, onlyRare: false); } }

    [Bindable]
    ItemRarityKind Rarity{ get { return _gem.Rarity; } }


    protected override void Show(object data)
    {
        // When the UI history moves backward into this popup it closes itself again instead of
        // showing.
        if (Game.UI.Manager.GetHistoryDirection() == UIHistoryMoveDirection.Backward)
        {
            Game.UI.Manager.Close(this);
            return;
        }

        _data = data as Data;

        InitCard();
        base.Show(data);
    }

    void InitCard()
    {
        Func<string, int> getKnifeRarity = knifeName =>
        {
            // The rarity is read from the last character of the item id, e.g. an id ending in "3"
            // gives 3 and a non-digit ending gives 0.
            string rarity = knifeName.Substring(knifeName.Length - 1);
            int value = 0;
            int.TryParse(rarity, out value);
            return value;
        };

        //получим информацию о материале, который хочет достать игрок 
        GemSlot gemSlot = _data.Item.InsertedGems.FirstOrDefault(gem => gem.SlotNumber == _data.GemSlot);
        _gem = new ItemId(gemSlot.GemId.Id);
        //получим количество ножей
        _knifeCount = 
            (from item in Game.State.Inventory.AllItems()
             where item.Kind == ItemKind.Knife && getKnifeRarity(item.Itemid) >= (int)_gem.Rarity
             select (int)item.Count).Sum();

        _genericItemWidget.Init(_gem);
    }


    public void OnDestroyGemClicked()
    {
        var request = new DestroyGemRequest { EquipmentItemUid = _data.Item.UID, GemSlot = _data.GemSlot };
        Game.Rpc.DestroyGem(request).Then(ack =>
        {
            if (ack.Result)
            {
                // After a successful destroy the UI goes back one step in its history.
                Game.UI.Manager.Back();
            }
            else
            {
                Game.UI.Manager.ShowError(ack.ErrorMessageId);
            }
        });
    }

    public void OnExtractGem()
    {
        // The shop tab receives the same Data, so it knows the item and slot.
        Game.UI.GetTab<PurchaseShopItemsTab>(WindowId.PurchaseShopItems, 0).Open(_data);
    }
}
