/*
 * Drives the forge tab for crafting one equipment recipe. ActivateCore takes the recipe and
 * subscribes to the craft queue, the inventory and the equipment store; each of these routes into
 * UpdateUI. UpdateUI clears the four slots, checks whether this recipe is the one being crafted,
 * counts owned ingredients by rarity, fills the slots, recomputes the rarity odds and rebuilds the
 * bonus lists. The rarity panel works on the same state: InitRarityPanelForItem puts the slot's
 * item back into _availableIngredients, ChooseItemRarity picks a rarity, and CloseItemRarityPanel
 * takes the final pick out again. CraftForTime and CraftForGold send the slot contents to the
 * server and turn error replies into popups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Binding;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts;
using Flibustiers.Client.System.Scripts.Analytics;
using Flibustiers.Client.System.Scripts.Components;
using Flibustiers.Client.System.Scripts.Components.GUI.Tabs;
using I2.Loc;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.ResourceSystem;
using BelneVo.Flibustiers.Common.Utils;
using UnityEngine;
using UnityEngine.UI;

public class Forge_CraftItemTab : AnItemsTab
{
    [SerializeField]
    protected GenericBindableWidget _bonusItemPrefab;
    [SerializeField]
    protected Transform _setBonusesContainer;
    [SerializeField]
    protected GenericBindableWidget _setBonusItemPrefab;
    [SerializeField]
    protected GameObject _chooseRarityPanel;
    [SerializeField]
    protected GameObject _craftingPanel;
    [SerializeField]
    protected TimerWidget _timer;
    [SerializeField]
    protected Transform _previewsContainer;
    [SerializeField]
    protected GenericBindableWidget _itemPreviewPrefab;
    [SerializeField]
    protected RarityProgressBarWidget[] _rarityProgressBars;
    [SerializeField]
    protected ParticleSystem _craftEffect;
    [SerializeField]
    protected GameObject[] _tweenScaleObjects;
    [SerializeField]
    protected Image[] _tweenAlphaObjects;
    [SerializeField]
    protected Image _tweenRarityObject;
    [SerializeField]
    protected AnimationCurve _tweenCurve;

    /// <summary>
    /// Public slot buttons: four material slots and six rarity choices.
    /// </summary>
    public Button[] MaterialsSlots = new Button[4];
    public Button[] MaterialsRaritySlots = new Button[6];

    /// <summary>
    /// Owned counts per rarity, keyed by cropped ingredient id and rebuilt by GatherRequirements.
    /// Items already placed in a slot are left out of these counts, which is why the rarity panel
    /// adds an item back on open and removes one on close.
    /// </summary>
    protected readonly Dictionary<string, RarityCountData> _availableIngredients = new Dictionary<string, RarityCountData>(4);
    /// <summary>
    /// One entry per slot, in recipe ingredient order. Each entry is a full item id with a rarity
    /// suffix, or null when the slot is empty.
    /// </summary>
    protected readonly string[] _selectedSlotItems = new string[4];

    protected CraftRecipeDescriptor _recipeDesc;

    /// <summary>
    /// Holds -1 whenever the rarity panel is closed.
    /// </summary>
    protected int _rarityPanelSlotIndex;
    protected ItemId _rarityPanelItem;

    protected SetDescriptor _setDescriptor;
    protected EquipmentDescriptor _equipmentDescriptor;

    protected ItemRarityKind _activeRarity;

    /// <summary>
    /// Null unless four slots are filled and none of them is Generic; see UpdateCraftingPercents.
    /// </summary>
    protected Dictionary<ItemRarityKind, double> _craftingPercents;

    [Bindable]
    protected string EquipmentName
    {
        get
        {
            return new ItemId(_recipeDesc.EquipmentDescriptorCroppedId).GetLocalizedName();
        }
    }

    [Bindable]
    protected AsyncSprite EquipmentIcon
    {
        get
        {
            return IconPreloader.LoadIcon(new ItemId(_recipeDesc.EquipmentDescriptorCroppedId));
        }
    }

    [Bindable]
    protected string SilverPrice
    {
        get
        {
            return _recipeDesc.SilverAmountRequirement.ToCommaString();
        }
    }

    [Bindable]
    protected string CraftTime
    {
        get
        {
            // Shows the recipe time after the player's crafting speed boost is applied, not the
            // raw CraftTimeInSecs.
            return Game.State.BoostsBag.DecreaseByPercent(_recipeDesc.CraftTimeInSecs, BoostKind.CraftingSpeedPercent).ToTimeString();
        }
    }

    [Bindable]
    protected string GoldPrice
    {
        get
        {
            return _recipeDesc.InstantCraftGoldPrice.ToResourceString();
        }
    }

    [Bindable]
    protected AsyncSprite PanelIcon
    {
        get
        {
            return IconPreloader.LoadIcon(_rarityPanelItem);
        }
    }

    [Bindable(ReturnType = typeof(ItemRarityKind))]
    protected Enum PanelItemlRarity
    {
        get
        {
            return _rarityPanelItem.Rarity;
        }
    }

    [Bindable(ReturnType = typeof(ItemRarityKind))]
    protected Enum ItemRarityResult
    {
        get
        {
            return _activeRarity;
        }
    }

    [Bindable]
    protected bool InProgress
    {
        get; set;
    }

    [Bindable]
    protected bool IsSetItem
    {
        get
        {
            return _setDescriptor != null;
        }
    }

    [Bindable]
    protected string BlockTitle
    {
        get
        {
            // The info block title switches to the crafting-progress text while this recipe is in
            // the craft queue.
            return InProgress ? ScriptLocalization.Get("CraftProgress") : ScriptLocalization.Get("detail_info");
        }
    }

    [Bindable]
    protected string SetName
    {
        get
        {
            return _setDescriptor != null ? new ItemId(_setDescriptor.CroppedId).GetLocalizedName() : string.Empty;
        }
    }

    [Bindable]
    protected string SetDescription
    {
        get
        {
            return _setDescriptor != null ? new ItemId(_setDescriptor.CroppedId).GetLocalizedDescription() : string.Empty;
        }
    }

    [Bindable]
    protected string ItemName
    {
        get
        {
            return new ItemId(_equipmentDescriptor.CroppedId).GetLocalizedName();
        }
    }

    [Bindable]
    protected string ItemDescription
    {
        get
        {
            return new ItemId(_equipmentDescriptor.CroppedId).GetLocalizedDescription();
        }
    }

    [Bindable(ReturnType = typeof(ItemRarityKind))]
    protected Enum SetRarity
    {
        get
        {
            // With no set, the number of defined rarities is cast to ItemRarityKind and used as
            // the no-set value; otherwise the set tier is used.
            return (ItemRarityKind)((_setDescriptor == null) ? Enum.GetValues(typeof(ItemRarityKind)).Length : _setDescriptor.Tier);
        }
    }


    [Bindable]
    public bool Filter(int index)
    {
        // The binding calls this once per rarity index, so only the button that matches
        // _activeRarity is highlighted.
        return _activeRarity == (ItemRarityKind)index;
    }

    public void Open(CraftRecipeDescriptor item)
    {
        OpenWindow(item);
    }

    public bool SelectRarityMode()
    {
        return _chooseRarityPanel != null && _chooseRarityPanel.activeInHierarchy;
    }


    public void OpenRarityPanelForItem(int index)
    {
        // Does nothing if the slot can't be edited. IsRarityPanelAvailable may open another recipe
        // instead.
        if (!IsRarityPanelAvailable(index))
        {
            return;
        }

        // On the PC version this call opens no panel.
        if (!Game.IsPCVersion)
        {
            InitRarityPanelForItem(index);
        }
    }

    public bool IsRarityPanelAvailable(int index)
    {
        // Slots can't be changed while this recipe is being crafted, because they then show what
        // the queue used up.
        if (InProgress)
        {
            return false;
        }

        if (index >= _recipeDesc.CroppedIngredientIds.Count)
        {
            return false;
        }

        // An empty slot whose ingredient is equipment has no pool to pick from. The
        // CraftEquipmentItem tab is opened with that ingredient's recipe, if one exists, and the
        // panel stays shut.
        if (_selectedSlotItems[index] == null)
        {
            var selectedItemId = new ItemId(_recipeDesc.CroppedIngredientIds[index]);
            if (selectedItemId.Kind == ItemKind.Equipment)
            {
                var ingredientRecipe = Game.Data.GetCraftRecipeDescriptor(_recipeDesc.CroppedIngredientIds[index]);
                if (ingredientRecipe != null)
                {
                    Game.UI.GetTab<Forge_CraftItemTab>(WindowId.CraftEquipmentItem).Open(ingredientRecipe);
                }
                return false;
            }
        }

        return true;
    }

    public void InitRarityPanelForItem(int index)
    {
        _rarityPanelSlotIndex = index;
        // An empty slot falls back to the recipe's ingredient id, so its Rarity comes from that
        // id.
        _rarityPanelItem = new ItemId(_selectedSlotItems[index] ?? _recipeDesc.CroppedIngredientIds[index]);
        bool wasFilled = _selectedSlotItems[index] != null;
        // The slot is emptied and its item goes back into the pool, so the panel counts include
        // it.
        _selectedSlotItems[index] = null;
        if (wasFilled)
        {
            _availableIngredients[_rarityPanelItem.CroppedId].Add(_rarityPanelItem.Rarity, 1);
        }
        _activeRarity = _rarityPanelItem.Rarity;

        // The starting rarity is kept so that Back can restore it. Re-choosing it at once refills
        // the slot if that rarity is still available. If its count is zero, as for a slot that
        // began empty, ChooseItemRarity returns early and the slot stays null.
        var oldRarity = (int)_activeRarity;
        ChooseItemRarity(oldRarity);
        if (_chooseRarityPanel != null)
        {
            _chooseRarityPanel.SetActive(true);
        }

        // The Back callback restores the starting pick, then closes the panel, which takes the
        // pick out of the pool again. Returning true marks Back as handled.
        Game.UI.Manager.SetBackCallback(() =>
        {
            ChooseItemRarity(oldRarity);
            CloseItemRarityPanel();
            return true;
        });

        ParentWindow.SetTitle("SelectMaterialType_Hint");
        RaisePropertyChanged("Filter");
        RaisePropertyChanged("ItemRarityResult");
    }

    public void ChooseItemRarity(int rarity)
    {
        // A rarity with no owned items is ignored, and both the slot and the highlight stay as
        // they were.
        if (_availableIngredients[_rarityPanelItem.CroppedId].Get((ItemRarityKind)rarity) <= 0)
        {
            return;
        }
        // The slot id is the cropped id, an underscore and the rarity number; rarity 2 gives
        // "<cropped id>_2". The pool isn't changed here, so switching rarities many times doesn't
        // drain it. Only CloseItemRarityPanel removes the final pick.
        _selectedSlotItems[_rarityPanelSlotIndex] = new ItemId(_rarityPanelItem.CroppedId + "_" + rarity).Str;
        _activeRarity = (ItemRarityKind)rarity;
        UpdateCraftingPercents();
        RaisePropertyChanged("Filter");
        RaisePropertyChanged("ItemRarityResult");
        TweenAlpha.Begin(_tweenRarityObject.gameObject, 0.5f, 0f, 1f);
        ActivateTweensForElement(_rarityPanelSlotIndex);
    }

    protected void ActivateTweensForElement(int index)
    {
        // The tween arrays are indexed by slot, so element i must belong to slot i.
        var scaleObjects = _tweenScaleObjects.ToList();
        TweenScale.Begin(scaleObjects[index], 0.7f, Vector3.one * 0.75f, Vector3.one, tweenFunction: _tweenCurve);

        var alphaObjects = _tweenAlphaObjects.ToList();
        if(_selectedSlotItems[alphaObjects.IndexOf(alphaObjects[index])] != null)
        {
            TweenAlpha.Begin(alphaObjects[index].gameObject, 0.5f, 0f, 1f);
        } 
        else
        {
            TweenAlpha.Stop(alphaObjects[index].gameObject);
        }        
    }

    public void CloseItemRarityPanel()
    {
        // Removes exactly one item of the final rarity. This balances the Add in
        // InitRarityPanelForItem, and an empty slot takes nothing.
        if (_selectedSlotItems[_rarityPanelSlotIndex] != null)
        {
            _availableIngredients[_rarityPanelItem.CroppedId].Remove(_activeRarity, 1);
        }
        ParentWindow.ResetTitle();
        // Resetting the panel item and the index marks the panel as closed for the getters and for
        // the next open.
        _rarityPanelItem = new ItemId();
        if (_chooseRarityPanel != null)
        {
            _chooseRarityPanel.SetActive(false);
        }
        _rarityPanelSlotIndex = -1;
        Game.UI.Manager.SetBackCallback(null);
        // The odds are recomputed after the pool change, and RebindAll then refreshes every bound
        // slot, count and percentage.
        UpdateCraftingPercents();
        RebindAll();
    }

    public void CraftForTime()
    {
        FilledCraftRequest request = GatherRequest();
        // The request is built from the slots at call time, and the same object is passed to the
        // reply handler for analytics and popups.
        Game.Rpc.CraftItem(request).Then(ack => OnCraftFulfilled(request, false, ack));
    }

    public void CraftForGold()
    {
        FilledCraftRequest request = GatherRequest();
        Game.Rpc.CraftForGold(request).Then(ack => OnCraftFulfilled(request, true, ack));
    }

    protected void OnCraftFulfilled(FilledCraftRequest request, bool forGold, BoolAck ans)
    {
        // A successful craft is logged with the forge's effective level. The particle effect plays
        // only for a gold craft.
        if (ans.Result)
        {
            AnalyticsContext.LogCraftEquipmentStartedEvent(request.EquipmentDescriptorCroppedId, Game.Data.GetEquipmentItemDescriptor(_recipeDesc.EquipmentDescriptorCroppedId).EquipmentSlot, Game.State.City.GetEffectiveLevelOfBuilding(BuildingType.Forge), forGold);

            if (forGold)
            {
                _craftEffect.Play();
            }
        }

        // The error switch runs whether Result is true or false. Error ids not listed here show
        // nothing.
        switch (ans.ErrorMessageId)
        {
        case ErrorMessageId.NotEnoughMaterials:
            Game.UI.OpenPopup(PopupId.NotEnoughMaterialsPopup);
            break;
        case ErrorMessageId.CraftQueueIsNotEmpty:
            // Accepting the warning opens the shop tab for the current crafting timer.
            Game.UI.OpenPopup(PopupId.YesNoDialogPopUp, new YesNoContent.Data
            {
                Title = ScriptLocalization.warning,
                Content = ScriptLocalization.CraftQueueIsNotEmpty_Warning,
                AcceptEvent = () => Game.UI.GetTab<PurchaseShopItemsTab>(WindowId.PurchaseShopItems).Open(Game.State.CraftQueue.CraftingTimer),
            });
            break;
        case ErrorMessageId.NotEnoughEquipmentInInventory:
            Game.UI.GetTab<PurchaseShopItemsTab>(WindowId.PurchaseShopItems).Open(ResourceType.Equipment);
            break;
        case ErrorMessageId.NotEnoughResource:
            // The gold popup gets a pair made of the "Craft" key and the equipment id.
            var data = new KeyValuePair<string, string>("Craft", request.EquipmentDescriptorCroppedId);
            Game.UI.OpenPopup(PopupId.NotEnoughGoldPopup, data);
            break;
        case ErrorMessageId.RequirementsAreNotSatisfied:
            Game.UI.OpenPopup(PopupId.OkDialogPopUp, new OkContent.Data
            {
                Title = ScriptLocalization.warning,
                Content = ScriptLocalization.ErrorMessages.RequirementsAreNotSatisfied,
            });
            break;
        }
    }

    protected override void ActivateCore(object data)
    {
        // Subscriptions are tied to Lifetime, and every one of them ends in UpdateUI, which resets
        // any manual slot picks.
        Game.State.CraftQueue.ListenQueueChanged(Lifetime, ChangeCraftPanelVisibilityOnCraftQueueChange);
        Game.State.Inventory.OnListenInventoryChanged(Lifetime, OnInventoryChanged);
        Game.State.Equipment.ListenForChange(Lifetime, OnInventoryChanged);

        // The activation data must be a CraftRecipeDescriptor, or the cast throws.
        _recipeDesc = (CraftRecipeDescriptor)data;
        _rarityPanelSlotIndex = -1;
        _rarityPanelItem = new ItemId();
        _setDescriptor = null;
        _equipmentDescriptor = Game.Data.GetEquipmentItemDescriptor(_recipeDesc.EquipmentDescriptorCroppedId);
        // The set descriptor stays null for items with no set id, which turns off IsSetItem and
        // the set bonus lists.
        if (!_equipmentDescriptor.CroppedSetId.IsNullOrEmpty())
        {
            _setDescriptor = Game.Data.GetEquipmentSetDescriptor(_equipmentDescriptor.CroppedSetId);
        }

        // The recipe is saved to history so that the tab can be reopened with the same data.
        Game.UI.Manager.SaveTabDataToHistory(_recipeDesc);

        ResetScrollPosition(true);
        // UpdateUI runs before ActivateTweens, because the alpha tweens depend on which slots
        // UpdateUI filled.
        UpdateUI();
        ActivateTweens();
    }

    private void OnInventoryChanged(InventoryItems inventoryItems)
    {
        // Rebuilds only when a changed item is in a slot, is an ingredient of this recipe or is
        // the equipment this recipe makes.
        if (inventoryItems.Items.Find(item => _selectedSlotItems.Contains(item.Itemid) || _recipeDesc.EquipmentDescriptorCroppedId == item.CroppedId || _recipeDesc.CroppedIngredientIds.Contains(item.CroppedId)) != null)
        {
            UpdateUI();
        }
    }
    private void OnInventoryChanged(EquipmentInventoryDelta equipItems)
    {
        // Rebuilds only when a changed equipment item matches a slot's level id or is the
        // equipment this recipe makes.
        if(equipItems.Delta.Find(equipment => _selectedSlotItems.Contains(equipment.Item.EquipmentDescriptorWithLevelCroppedId) 
            || _recipeDesc.EquipmentDescriptorCroppedId == equipment.Item.CroppedId()) != null)
        {
            UpdateUI();
        }
    }

    protected void ActivateTweens()
    {
        var scaleObjects = _tweenScaleObjects.ToList();
        // Every slot scales from 75% to full size over 0.7 seconds using _tweenCurve.
        foreach (var scaleObject in scaleObjects)
        {
            TweenScale.Begin(scaleObject, 0.7f, Vector3.one * 0.75f, Vector3.one, tweenFunction: _tweenCurve);
        }

        var alphaObjects = _tweenAlphaObjects.ToList();
        foreach (var alphaObject in alphaObjects)
        {
            // Only filled slots fade in, and a running fade is stopped on empty slots.
            if (_selectedSlotItems[alphaObjects.IndexOf(alphaObject)] != null)
            {
                TweenAlpha.Begin(alphaObject.gameObject, 0.5f, 0f, 1f);
            }
            else
            {
                TweenAlpha.Stop(alphaObject.gameObject);
            }
        }
    }

    public virtual void UpdateUI()
    {
        // Every rebuild drops manual rarity picks, and the slots are filled again from scratch
        // below.
        _selectedSlotItems[0] = null;
        _selectedSlotItems[1] = null;
        _selectedSlotItems[2] = null;
        _selectedSlotItems[3] = null;

        if(_chooseRarityPanel != null)
            _chooseRarityPanel.gameObject.SetActive(false);

        InProgress = false;

        // Order matters here. CheckCrafting sets InProgress, which PutItemsInSlots reads to choose
        // between the queue's items and the pool. GatherRequirements must fill the pool before
        // slots draw from it, and the odds need the final slots.
        CheckCrafting();

        GatherRequirements();
        PutItemsInSlots();

        UpdateCraftingPercents();

        ClearContainer(_itemsContainer);
        FillBonuses();

        MakeBindReadyAndRebindAll();
    }

    protected void FillBonuses()
    {
        // One row is made per boost on level 0. Each row then reads levels 0 to 5 at the same
        // boost index, so the descriptor needs six levels with boosts in the same order.
        int boostsCount = _equipmentDescriptor.Levels[0].ProvidedBoosts.Count;

        for(int i = 0; i < boostsCount; i ++)
        {
            // The prefab is disabled before cloning, so each copy starts inactive and is shown
            // only after its values are set.
            _bonusItemPrefab.gameObject.SetActive(false);
            var itemCopy = Instantiate(_bonusItemPrefab);
            itemCopy.transform.SetParent(ItemsContainer, false);

            var boost = _equipmentDescriptor.Levels[0].ProvidedBoosts[i];
            itemCopy.SetValue("Name", boost.GetLocalizedName());

            // Percent kinds are stored in tenths, so 125 is shown as "12.5%". Other kinds are
            // shown with a plus sign, as "+125".
            bool isPercntageBonus = boost.Kind.ToString().EndsWith("Percent");

            for (int j = 0; j < 6; j ++)
            {
                float levelBoostValue = _equipmentDescriptor.Levels[j].ProvidedBoosts[i].Value;
                itemCopy.SetValue("Val" + (j + 1), isPercntageBonus ? $"{levelBoostValue/10}%" : $"+{levelBoostValue}");
            }

            itemCopy.gameObject.SetActive(true);
        }

        if (_setDescriptor == null)
        {
            return;
        }

        // The counter is reused as a position index inside the callback, pairing the n-th call
        // with boost n across all six set levels.
        boostsCount = 0;
        ResetItems(_setBonusesContainer, _setBonusItemPrefab, _setDescriptor.Levels[0].ProvidedBoosts, (widget, item) =>
        {
            widget.SetValue("Name", item.GetLocalizedName());
            widget.SetValue("Back", true);
            widget.SetValue("Line", false);

            bool isPercntageBonus = item.Kind.ToString().EndsWith("Percent");

            for (int i = 0; i < 6; i++)
            {
                float levelBoostValue = _setDescriptor.Levels[i].ProvidedBoosts[boostsCount].Value;
                // Set bonuses are formatted the opposite way to item bonuses: a percent value of
                // 125 shows as "+12.5%", and a flat value shows as "125" with no plus sign.
                widget.SetValue("Val" + (i + 1), isPercntageBonus ? $"+{levelBoostValue/10}%" : $"{levelBoostValue}");
            }

            boostsCount++;
        });

        // Shows every equipment piece in the set and marks the one this recipe makes. A click
        // reopens this tab on the recipe for that piece.
        ResetItems(_previewsContainer, _itemPreviewPrefab, Game.Data.GetEquipmentDescriptorsByCroppedSetId(_setDescriptor.CroppedId), (widget, descriptor) => 
        {
            widget.SetValue("Image", IconPreloader.LoadIcon(new ItemId(descriptor.CroppedId)));
            widget.SetValue("IsActive", descriptor.CroppedId == _recipeDesc.EquipmentDescriptorCroppedId);
            widget.Click = () => 
            {
                var recipe = Game.Data.GetCraftRecipeDescriptor(descriptor.CroppedId);
                Open(recipe);
            };
        });
    }

    protected void UpdateCraftingPercents()
    {
        // Takes the rarity of each filled slot, in slot order.
        var items = _selectedSlotItems.Where(i => i != null).Select(i => new ItemId(i).Rarity).ToList();
        // Odds are calculated only with four filled slots and no Generic rarity. Otherwise the
        // table is null, so recipes with fewer than four ingredients never show odds.
        _craftingPercents = items.Count < 4 || items.Any(i => i == ItemRarityKind.Generic) ? null : EquipmentRarityCalculator.GetCraftProbabilities(items);
        // Every progress bar receives the same table, including null.
        _rarityProgressBars.ToList().ForEach(pb => pb.Init(_craftingPercents));
    }

    protected void CheckCrafting()
    {
        // The recipe counts as in progress only when the queue is crafting this exact equipment;
        // the timer is started only in that case.
        if (Game.State.CraftQueue.CraftingEquipment != _recipeDesc.EquipmentDescriptorCroppedId)
        {
            InProgress = false;
            RaisePropertyChanged("InProgress");
            return;
        }

        _timer.Initialize(Game.State.CraftQueue.CraftingTimer);
        InProgress = true;
        RaisePropertyChanged("InProgress");
    }

    protected void GatherRequirements()
    {
        // The pool is rebuilt from scratch. A duplicated ingredient id is counted once and shares
        // one entry across its slots.
        _availableIngredients.Clear();
        foreach(var ingredient in _recipeDesc.CroppedIngredientIds)
        {
            ItemId itemId = new ItemId(ingredient);

            var ingredentCountData = new RarityCountData(0);
            if(_availableIngredients.ContainsKey(ingredient))
            {
                continue;
            }
            _availableIngredients.Add(ingredient, ingredentCountData);

            // Equipment ingredients count only unequipped items whose cropped id matches, by the
            // rarity in their level id. Materials read the inventory count of each rarity variant.
            if (itemId.Kind == ItemKind.Equipment)
            {
                var equipmentItems = Game.State.Equipment.GetAllItems();
                foreach (var item in equipmentItems)
                {
                    if (!item.IsEquipped)
                    {
                        var itemIdFromEquip = new ItemId(item.EquipmentDescriptorWithLevelCroppedId);
                        if(itemIdFromEquip.CroppedId == itemId.Str)
                        {
                            ingredentCountData.Add(new ItemId(item.EquipmentDescriptorWithLevelCroppedId).Rarity, 1);
                        }
                    }
                }
            }
            else
            {
                foreach (ItemRarityKind ir in Enum.GetValues(typeof(ItemRarityKind)))
                {
                    ingredentCountData.Add(ir, (uint)Game.State.Inventory.Get(itemId.GetWithRarity(ir).Str));
                }
            }
        }

    }

    protected void PutItemsInSlots()
    {
        // While crafting, the slots show what the queue consumed. Non-resource items go in order,
        // and the consumed equipment piece goes into the next free slot.
        if (InProgress && Game.State.CraftQueue.CraftedFrom != null)
        {
            int nextSlotIndex = 0;
            for (int i = 0; i < Game.State.CraftQueue.CraftedFrom.Items.Count; i++)
            {
                if (Game.State.CraftQueue.CraftedFrom.Items[i].IsResource())
                {
                    continue;
                }
                _selectedSlotItems[nextSlotIndex++] = Game.State.CraftQueue.CraftedFrom.Items[i].Itemid;
            }

            if (nextSlotIndex < _selectedSlotItems.Length && Game.State.CraftQueue.CraftedFromItem != null)
            {
                _selectedSlotItems[nextSlotIndex] = Game.State.CraftQueue.CraftedFromItem.EquipmentDescriptorWithLevelCroppedId;
            }
        }
        else
        {
            // Otherwise each of the first four ingredients gets the value PopBest returns as its
            // rarity suffix. A zero leaves the slot empty.
            for (int i = 0; i < 4; i++)
            {
                if (i >= _recipeDesc.CroppedIngredientIds.Count)
                {
                    break;
                }
                var item = _recipeDesc.CroppedIngredientIds[i];
                var count = _availableIngredients[item].PopBest();
                if (count != 0)
                {
                    _selectedSlotItems[i] = item + "_" + count;
                }
            }
        }
    }

    protected FilledCraftRequest GatherRequest()
    {
        FilledCraftRequest answer = new FilledCraftRequest
        {
            EquipmentDescriptorCroppedId = _recipeDesc.EquipmentDescriptorCroppedId
        };

        // Empty slots are skipped. Material ids are sent in slot order as Ingredients.
        foreach(var selectedSlotItem in _selectedSlotItems)
        {
            if( selectedSlotItem == null)
            {
                continue;
            }

            if(new ItemId(selectedSlotItem).Kind == ItemKind.Equipment)
            {
                // An equipment slot is sent as the UID of the first unequipped item with the same
                // level id. First throws if there is no such item, and a later equipment slot
                // overwrites an earlier one.
                answer.EquipmentItemUid = Game.State.Equipment.GetAllItems().First(e => !e.IsEquipped && e.EquipmentDescriptorWithLevelCroppedId == selectedSlotItem).UID;
            }
            else
            {
            answer.Ingredients.Add(selectedSlotItem);
            }
        }

        return answer;
    }

    [Bindable]
    protected AsyncSprite GetSlotIcon(int slotIndex)
    {
        // A slot past the recipe's ingredient count gets no icon. An empty slot shows the recipe
        // ingredient, and a filled slot shows the chosen item.
        if(_recipeDesc.CroppedIngredientIds.Count < slotIndex + 1)
        {
            return null;
        }
        var itemId = _selectedSlotItems[slotIndex];
        if (itemId == null)
        {
            return IconPreloader.LoadIcon(new ItemId(_recipeDesc.CroppedIngredientIds[slotIndex]));
        }

        if (itemId.StartsWith("Material"))
        {
            return IconPreloader.LoadIcon(new ItemId(itemId));
        }
        return IconPreloader.LoadIcon(new ItemId(itemId));
    }

    [Bindable(ReturnType = typeof(ItemRarityKind))]
    protected Enum GetSlotRarity(int slotIndex)
    {
        // Missing and empty slots both report Generic.
        if (_recipeDesc.CroppedIngredientIds.Count < slotIndex + 1)
        {
            return ItemRarityKind.Generic;
        }
        var itemId = _selectedSlotItems[slotIndex];
        if (itemId == null)
        {
            return ItemRarityKind.Generic;
        }

        if (itemId.StartsWith("Material"))
        {
            return new ItemId(itemId).Rarity;
        }

        return new ItemId(itemId).Rarity;
    }

    [Bindable]
    protected bool GetSlotExists(int slotIndex)
    {
        return slotIndex < _recipeDesc.CroppedIngredientIds.Count;
    }

    [Bindable]
    protected bool GetSlotItemExists(int slotIndex)
    {
        return _selectedSlotItems[slotIndex] != null;
    }

    [Bindable]
    protected string GetPanelRarityItemsCount(int rarity)
    {
        // Counts shown in the panel come from the pool, which already includes the item taken out
        // of the slot when the panel opened.
        return ((int)_availableIngredients[_rarityPanelItem.CroppedId].Get((ItemRarityKind)rarity)).ToCommaString();
    }

    [Bindable]
    public bool GetPanelRarityItemAvailable(int rarity)
    {
        return _availableIngredients[_rarityPanelItem.CroppedId].Get((ItemRarityKind)rarity) != 0;
    }

    [Bindable]
    protected string GetRarityCraftPercent(int rarity)
    {
        double probability; 
        // A null table or a missing rarity shows 0%. The double is narrowed to float for
        // formatting.
        if(_craftingPercents != null && _craftingPercents.TryGetValue((ItemRarityKind)rarity, out probability))
        {
            return ((float)probability).ToPersentString();
        }

        return (0f).ToPersentString();
    }

    protected void ChangeCraftPanelVisibilityOnCraftQueueChange()
    {
        // Any change to the craft queue rebuilds the whole tab, which also resets the slots.
        UpdateUI();
    }
}
