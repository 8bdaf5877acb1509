/*
 * Shows one equipment item's gem slots next to a list of inventory gems the item can take, lets
 * the player preview a chosen gem in a slot with its boosts, and asks the server to embed it.
 * Renew rebuilds the gem list. It keeps gems within the item's maximum rarity and drops those
 * already inserted, and it runs on activation, on gem inventory changes, on changes to this item's
 * equipment entry, and after a successful embed. The selected slot and the base class's _gems
 * widgets are shared state. ActivateCore clears any old preview, lets the base load _item and
 * _itemId, then renews and picks the first free slot.
 */
using System.Collections.Generic;
using System.Linq;
using Binding;
using DG.Tweening;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Core.Extensions;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityEngine.UI;

public class Equipment_ItemInfoStandaloneTab : Equipment_ItemInfoTab
{
    [SerializeField]
    private BoostsPanel _gemBonusesPanel;
    [SerializeField]
    private Image[] _tweenScaleObjects;
    /// <summary>
    /// -1 means no slot is selected. ClearSelectedItem resets to it, and ChooseGem then looks for a
    /// free slot first.
    /// </summary>
    private int _selectedSlot = -1;
    private GemId _activeGem;
    private List<InventoryItem> _items;

    [Bindable]
    private bool HaveItems { get; set; }

    [Bindable]
    private Collection GemCollection => _items.Count == 0 ? Collection.Default : new Collection(_items);

    [Bindable]
    private bool CanInsert(int slotIndex)
    {
        return slotIndex < _itemId.KindToSlotsAmount() && _item.InsertedGems.All(slot => slot.SlotNumber != slotIndex)
                                                       && _gems[slotIndex].GemId != null;
    }

    [Bindable]
    private int SelectedGem
    {
        get => _selectedSlot;
        // Indexes at or above the slot count only rebind. Any smaller value, -1 included, hides
        // the current preview before storing the new index.
        set
        {
            if (value < _itemId.KindToSlotsAmount())
            {
                ClearSelectedItem();
                _selectedSlot = value;
            }

            RebindAll();
        }
    }

    protected override void ActivateCore(object data)
    {
        // Clearing before base.ActivateCore hides the preview under the previous _selectedSlot;
        // the base then sets _item and _itemId, which Renew's rarity filter reads.
        ClearSelectedItem();

        base.ActivateCore(data);

        Game.State.Inventory.OnListenInventoryChanged(Lifetime, OnInventoryChanged);
        Game.State.Equipment.ListenForChange(Lifetime, OnEquipmentChanged);

        Renew();
        SelectAvailableSlot();
    }

    /// <summary>
    /// Takes the lowest slot index with no inserted gem; with 3 slots and gems in 0 and 2 it picks
    /// 1. When all slots are full, _selectedSlot keeps its value.
    /// </summary>
    private void SelectAvailableSlot()
    {
        for (var i = 0; i < _equipmentItemWidget.ItemId.KindToSlotsAmount(); i++)
        {
            if (_item.InsertedGems.All(gem => gem.SlotNumber != i))
            {
                _selectedSlot = i;
                break;
            }
        }
    }

    public void OpenForInsert(Workshop_CacheTab.Data openData)
    {
        OpenWindow(openData);
    }
    
    private void Renew()
    {
        _items = Game.State.Inventory.GetGems();
        _item = Game.State.Equipment.GetEx(_equipmentItemWidget.Item.UID);
        // HaveItems is taken before the rarity filter, so it can be true while the bound list ends
        // up empty.
        HaveItems = _items.Count != 0;

        // Highest rarity comes first, and ties are ordered by cropped id.
        _items = _items.Where(g => g.Rarity <= _itemId.GetMaxGemRarity())
                       .OrderByDescending(g => g.Rarity)
                       .ThenBy(g => g.CroppedId)
                       .ToList();

        // Matching is by cropped id, so every inventory gem sharing an inserted gem's cropped id
        // is dropped, not just one copy.
        for (var i = 0; i < _item.InsertedGems.Count; i++)
        {
            for (var j = _items.Count - 1; j >= 0; j--)
            {
                // Walking backwards keeps removals from shifting entries that are still to be checked.
                if (new ItemId(_item.InsertedGems[i].GemId.Id).CroppedId == _items[j].CroppedId)
                    _items.Remove(_items[j]);
            }
        }

        MakeBindReadyAndRebindAll();
    }

    private void OnInventoryChanged(InventoryItems items)
    {
        // Deltas with no gem in them are ignored.
        if (items.Items.Any(x => x.Kind == ItemKind.Gem))
            Renew();
    }

    private void OnEquipmentChanged(EquipmentInventoryDelta items)
    {
        if (items.Delta.Any(x => x.Item.EquipmentDescriptorWithLevelCroppedId == _item.EquipmentDescriptorWithLevelCroppedId))
            Renew();
    }

    /// <summary>
    /// Falls back to the first free slot and does nothing if none is left. Setting GemId on the
    /// slot widget is what CanInsert checks later.
    /// </summary>
    protected void ChooseGem(GemId gemId)
    {
        if (_selectedSlot < 0)
        {
            SelectAvailableSlot();
        }

        if (_selectedSlot < 0)
            return;

        _activeGem = gemId;

        _gems[_selectedSlot].Init(new ItemId(gemId.Id), false, true);
        _gems[_selectedSlot].MakeBindReadyAndRebindAll();
        _gems[_selectedSlot].gameObject.SetActive(true);
        _gems[_selectedSlot].GemId = gemId;

        var gemDescriptor = Game.Data.GetGemDescriptor(new ItemId(gemId.Id).CroppedId);
        var gemLevel = gemDescriptor.Levels.Find(g => g.GemId == gemId.Id);

        // The boosts panel is shown only when the descriptor has a level whose GemId equals the
        // chosen id.
        if (gemLevel != null)
        {
            _gemBonusesPanel.gameObject.SetActive(true);
            _gemBonusesPanel.Initialize(gemLevel.Boosts);
        }

        DoItemAnimation();
        RebindAll();
    }

    /// <summary>
    /// Does nothing while equipment is locked. The preview is cleared at once, before the server
    /// answers; the list refresh comes from Renew on success.
    /// </summary>
    public void OnInsertGemClick(int slotNum)
    {
        if (IsEquipmentLocked)
        {
            return;
        }
        
        InsertGem(_gems[slotNum].GemId, slotNum);
        ClearSelectedItem();
        RebindAll();
    }

    private void ClearSelectedItem()
    {
        if (_selectedSlot >= 0)
        {
            _gems[_selectedSlot].GemId = null;
            _gems[_selectedSlot].gameObject.SetActive(false);
        }

        _gemBonusesPanel.gameObject.SetActive(false);
        _selectedSlot = -1;
        _activeGem = null;
    }

    /// <summary>
    /// A false Result is not reported. Only an exception from the call shows its message.
    /// </summary>
    protected void InsertGem(GemId gemId, int slot)
    {
        var request = new EmbedGemRequest()
        {
            EquipmentItemUid = _item.UID,
            GemId = gemId,
            GemSlot = slot
        };

        Game.Rpc.EmbedGem(request).Then(
            rez =>
            {
                if (rez.Result)
                    Renew();
            }, exception =>
            {
                Game.UI.Manager.ShowError(exception.Message);
            }
        );
    }

    private void ShowGemInfo(InventoryItem item)
    {
        Game.UI.Manager.OpenPopup(PopupId.GemInfoPopUp, new GemInfoContent.GemInfoData { Gem = item });
    }

    public void SetupGems(GameObject obj, object data, bool isNew)
    {
        // Rows whose data is not an InventoryItem are left untouched.
        if (!(data is InventoryItem item))
            return;

        var widget = obj.GetComponent<GenericItemWidget>();
        widget.Init(item, false, false);
        // Init above removes the handler the previous setup added, so a reused row keeps one
        // handler.
        widget.Click += () =>
        {
            ChooseGem(new GemId { Id = item.Itemid });
        };
    }

    /// <summary>
    /// Killing the running tween first lets repeated picks restart from 1.5x and shrink to 1x over
    /// 0.5 s. This relies on ChooseGem having ensured _selectedSlot is at least 0.
    /// </summary>
    private void DoItemAnimation()
    {
        _tweenScaleObjects[_selectedSlot].transform.DOKill();
        _tweenScaleObjects[_selectedSlot].transform.localScale = 1.5f * Vector3.one;
        _tweenScaleObjects[_selectedSlot].transform.DOScale(1f * Vector3.one, 0.5f).SetEase(Ease.InBack).SetAutoKill();
    }

    protected override void DeactivateCore()
    {
        ClearSelectedItem();
        base.DeactivateCore();
    }
}
