/*
 * Drives the forge's equipment list, which has two views: single-item craft recipes filtered by
 * equipment kind, and equipment sets filtered by one of four component-count tabs. ActivateCore
 * normalises the window data into ForgeData, subscribes to craft-queue changes and calls
 * RefillItems. RefillItems rebuilds the row source for the current view and then restores a saved
 * scroll position. The IContentFiller methods (GetItemCount, GetItemType, GetListItem) read that
 * same row source to build rows. Scroll offsets and expanded sets are saved per equipment kind
 * before the kind or tab changes. They are restored after each refill.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Binding;
using UnityEngine;
using DG.Tweening;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Scripts;
using Flibustiers.Client.System.Scripts.Components;
using Flibustiers.Client.System.Core.Extensions;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.Utils;
using Flibustiers.Client.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Scripts.Components.GUI.Tabs;
using UnityEngine.UI;
using UnityTools.Threading;

public class Forge_EquipmentTab : AnItemsTab, IContentFiller
{
    public enum ForgeOpenedState
    {
        StandartEquipmentOpened,
        SetsEquipmentOpened,
    }

    /// <summary>
    /// Window data for the forge: the city cell id plus which of the two views is showing.
    /// ActivateCore stores it in history, so the view survives navigation.
    /// </summary>
    public class ForgeData : CityCellId
    {
        public ForgeOpenedState OpenedState;
    }

    public List<CraftRecipeDescriptor> EquipmentData      { get { return _data; } }


    [SerializeField] private InfiniteScroll _infiniteScroll;
    [SerializeField] private TimerWidget _craftingTimer;
    [SerializeField] private Forge_EquipmentItem _itemPrefab;
    [SerializeField] private Forge_SetItem _setPrefab;


    private ForgeData _forgeData;
    private string _forgeResearchId;
    /// <summary>
    /// Recipe rows for the standard view. RefillItems replaces this list, and GetListItem indexes
    /// into it.
    /// </summary>
    private List<CraftRecipeDescriptor> _data = new List<CraftRecipeDescriptor>();
    /// <summary>
    /// Every equipment set, loaded once per activation. The set tabs filter this list.
    /// </summary>
    private List<SetDescriptor> _setsData;
    private EquipmentKind _equipmentKind = EquipmentKind.Helmets;
    private int _selectedTabIndex;
    /// <summary>
    /// Saved scroll state per equipment kind. The Sets kind holds one entry per set tab; every
    /// other kind holds a single entry.
    /// </summary>
    private readonly Dictionary<EquipmentKind, List<ScrollData>> _infiniteScrollPositions = new Dictionary<EquipmentKind, List<ScrollData>>();
    /// <summary>
    /// Sets whose rows are expanded in the current set tab. On save this list moves into the scroll
    /// data and a fresh list starts.
    /// </summary>
    private List<SetDescriptor> _openedSets = new List<SetDescriptor>();
    /// <summary>
    /// One saved position per set tab. The size of 4 matches the four cases of the tab switch in
    /// RefillItems.
    /// </summary>
    private readonly ScrollData[] _filterScrollDatas = new ScrollData[4];
    /// <summary>
    /// Deferred LINQ query, so FilterSets and the boost reads run again on each enumeration.
    /// </summary>
    private IEnumerable<SetDescriptor> _filteredSets;

    public Transform EquipmentContainer { get { return _infiniteScroll.transform; } }
    public InfiniteScroll InfiniteScroll    { get { return _infiniteScroll; } }

    #region Actions

    public Action OnItemsRefilled;
    public Action<int> OnFilterChanged;

    #endregion

    #region properties
    private string ForgeResearchId
    {
        get
        {
            // Found once and cached: the first research whose first level grants
            // ItemTierUnlock; First throws if no research has that boost.
            if (string.IsNullOrEmpty(_forgeResearchId))
                _forgeResearchId = Game.Data.GetAllResearches().First(r => r.Levels[0].Boosts.Any(b => b.Kind == BoostKind.ItemTierUnlock))
                    .ResearchId;

            return _forgeResearchId;
        }
    }

    [Bindable]
    private bool AnySetAvailable
    {
        get; set;
    }

    [Bindable]
    public int SelectedTabIndex
    {
        get
        {
            return _selectedTabIndex;
        }
        // Saves under the old tab index before the index changes; swapping the order would file
        // the position under the new tab.
        set
        {
            SaveInfiniteScrollPosition();
            _selectedTabIndex = value;
            RefillItems();
        }
    }

    [Bindable]
    private bool IsCraftingActive
    {
        // Besides answering, this getter starts the crafting timer whenever something is crafting
        // in the standard view. Each binding read therefore re-initialises the timer.
        get
        {
            if (!Game.State.CraftQueue.CraftingEquipment.IsNullOrEmpty() && _forgeData.OpenedState == ForgeOpenedState.StandartEquipmentOpened)
            {
                _craftingTimer.Initialize(Game.State.CraftQueue.CraftingTimer);
                return true;
            }

            return false;
        }
    }

    [Bindable]
    private AsyncSprite CraftingEqipmentIcon
    {
        get { return Game.State.CraftQueue.CraftingEquipment.IsNullOrEmpty() ? null : IconPreloader.LoadIcon(new ItemId(Game.State.CraftQueue.CraftingEquipment)); }
    }

    [Bindable]
    private string CraftingEqipmentName
    {
        get { return Game.State.CraftQueue.CraftingEquipment.IsNullOrEmpty() ? string.Empty : new ItemId(Game.State.CraftQueue.CraftingEquipment).GetLocalizedName(); }
    }

    [Bindable]
    private bool IsCraftingEqipmentInSet
    {
        get { return !Game.State.CraftQueue.CraftingEquipment.IsNullOrEmpty() && !Game.Data.GetEquipmentItemDescriptor(Game.State.CraftQueue.CraftingEquipment).CroppedSetId.IsNullOrEmpty(); }
    }

    [Bindable]
    private string CraftingEqipmentSetName
    {
        get
        {
            return !Game.State.CraftQueue.CraftingEquipment.IsNullOrEmpty()
                ? new ItemId(Game.Data.GetEquipmentItemDescriptor(Game.State.CraftQueue.CraftingEquipment).CroppedSetId).GetLocalizedName()
                : string.Empty;
        }
    }

    [Bindable(ReturnType = typeof(ItemRarityKind))]
    private Enum CraftingEqipmentSetRarity
    {
        // When nothing is crafting, returns the count of defined ItemRarityKind values cast to the
        // enum. Otherwise returns the tier of the crafting item's set.
        get
        {
            return (ItemRarityKind)(Game.State.CraftQueue.CraftingEquipment.IsNullOrEmpty()
                ? Enum.GetValues(typeof(ItemRarityKind)).Length
                : Game.Data.GetEquipmentSetDescriptor(Game.Data.GetEquipmentItemDescriptor(Game.State.CraftQueue.CraftingEquipment).CroppedSetId).Tier);
        }
    }

    [Bindable]
    public int Filter
    {
        get { return (int)_equipmentKind; }
    }

    [Bindable]
    public bool IsEquipmentKindActive(int kind)
    {
        return (int)_equipmentKind == kind;
    }

    [Bindable]
    private bool AnyEquipmentAvailable
    {
        get; set;
    }

    [Bindable(ReturnType = typeof(ForgeOpenedState))]
    public Enum State
    {
        get { return _forgeData == null ? ForgeOpenedState.StandartEquipmentOpened : _forgeData.OpenedState; }
    }
    #endregion

    /// <summary>
    /// An equipmentCount of -1 accepts any set size; otherwise the set must have exactly that many
    /// components and a tier no higher than the SetTierUnlock boost.
    /// </summary>
    private static bool FilterSets(SetDescriptor descriptor, int equipmentCount)
    {
        var set = Game.Data.GetEquipmentSetDescriptor(descriptor.CroppedId);
        return set.CanCraft && (equipmentCount == -1 || equipmentCount == set.EquipmentComponentsCroppedIds.Count)
            && Game.State.BoostsBag.GetCurrentValue(BoostKind.SetTierUnlock) >= (ulong)descriptor.Tier;
    }

    /// <summary>
    /// If the city has no forge cell or the forge is at level 0, shows the quest whose trigger is
    /// finishing the forge at level 1, if one exists. The list does not open in that case.
    /// Otherwise it opens on the given kind in the standard view.
    /// </summary>
    public void Open(EquipmentKind kind)
    {
        var descriptor = Game.State.City.GetCellId(BuildingType.Forge);
        if (descriptor == null || Game.CityRoot.GetBuilding(descriptor.Id).Level == 0)
        {
            var quest = Game.Data.GetAllQuests().FirstOrDefault(q => q.TriggerAction == QuestTrigger.FinishBuilding && q.TriggerBuilding.BuildingType == BuildingType.Forge && q.TriggerBuilding.Level == 1);
            if (quest != null)
                Game.UI.GetTab<QuestInfoTab>(WindowId.QuestInfo).Open(quest);
            return;
        }

        _equipmentKind = kind;
        if (_forgeData != null)
            _forgeData.OpenedState = ForgeOpenedState.StandartEquipmentOpened;

        var data = new ForgeData { Id = descriptor.Id, OpenedState = ForgeOpenedState.StandartEquipmentOpened };
        OpenWindow(data);
    }

    #region Tab callbacks
    /// <summary>
    /// Saves the position under the old kind first, because SaveInfiniteScrollPosition keys by
    /// _equipmentKind. Choosing the Sets kind switches to the sets view; any other kind switches to
    /// the standard view.
    /// </summary>
    public void OpenCraftList(int equipmentKind)
    {
        SaveInfiniteScrollPosition();
        _equipmentKind = (EquipmentKind)equipmentKind;
        RaisePropertyChanged("Filter");
        _forgeData.OpenedState = _equipmentKind == EquipmentKind.Sets ? ForgeOpenedState.SetsEquipmentOpened : ForgeOpenedState.StandartEquipmentOpened;
        RefillItems();

        if (OnFilterChanged != null)
            OnFilterChanged(equipmentKind);
    }

    public void OpenCraftItem()
    {
        Game.UI.GetTab<Forge_CraftItemTab>(WindowId.CraftEquipmentItem).Open(Game.Data.GetCraftRecipeDescriptor(Game.State.CraftQueue.CraftingEquipment));
    }

    public void OpenSets()
    {
        _forgeData.OpenedState = ForgeOpenedState.SetsEquipmentOpened;
        RefreshTabs(ParentWindow.GetTab(typeof(Forge_SetsTab)));
    }
    #endregion

    /// <summary>
    /// Accepts ForgeData as is, or builds it from a plain CityCellId or a fixed id. Only a newly
    /// built ForgeData is written back to tab history. On PC the list opens straight on the current
    /// kind.
    /// </summary>
    protected override void ActivateCore(object data)
    {
        _forgeData = data as ForgeData;
        if (_forgeData == null)
        {
            if (data is CityCellId)
                _forgeData = new ForgeData { Id = (data as CityCellId).Id, OpenedState = ForgeOpenedState.StandartEquipmentOpened };
            else
                _forgeData = new ForgeData { Id = 12, OpenedState = ForgeOpenedState.StandartEquipmentOpened };

            Game.UI.Manager.SaveTabDataToHistory(_forgeData);
        }

        _setsData = Game.Data.GetAllEquipmentSets();
        _openedSets = new List<SetDescriptor>();
        // Tied to the tab's Lifetime, so every craft-queue change refills the list while the tab
        // is active.
        Game.State.CraftQueue.ListenQueueChanged(Lifetime, RefillItems);
        RefillItems();

        if (Game.IsPCVersion)
            OpenCraftList((int)_equipmentKind);
    }

    protected override void DeactivateCore()
    {
        SaveInfiniteScrollPosition();
    }

    #region Refill/Fill/Sort

    /// <summary>
    /// Does nothing until the scroll is initialised. For Sets, the current position and its
    /// expanded sets go into the current tab's slot. A copy of all four slots is then stored under
    /// the Sets key. If the position is null, the existing slots are stored unchanged.
    /// </summary>
    private void SaveInfiniteScrollPosition()
    {
        if (!_infiniteScroll.Initialized)
            return;

        //удаляем старое сохраненное положение
        if (_infiniteScrollPositions.ContainsKey(_equipmentKind))
            _infiniteScrollPositions.Remove(_equipmentKind);
        
        //сохраняем новое
        var currentScrollPosition = _infiniteScroll.SaveScrollPosition().ToScrollData();
        var filterData = new List<ScrollData>();
        if (_equipmentKind == EquipmentKind.Sets)
        {
            if (currentScrollPosition != null)
            {
                currentScrollPosition.openSets = _openedSets;
                _openedSets = new List<SetDescriptor>();
                _filterScrollDatas[_selectedTabIndex] = currentScrollPosition;
            }
            filterData = _filterScrollDatas.ToList();
        }
        else
            filterData.Add(currentScrollPosition);

        _infiniteScrollPositions.Add(_equipmentKind, filterData);
    }

    /// <summary>
    /// Sets restore the slot of the current tab; other kinds restore entry 0. With no saved entry,
    /// or a null one, the content is rebuilt from the start. Either path raises OnItemsRefilled.
    /// </summary>
    private void RefreshInfiniteScrollPosition()
    {
        List<ScrollData> filtersData;
        _infiniteScrollPositions.TryGetValue(_equipmentKind, out filtersData);
        if (filtersData != null)
        {
            var currentScroll = filtersData[0];
            if (_equipmentKind == EquipmentKind.Sets)
                currentScroll = filtersData[_selectedTabIndex];

            if (currentScroll != null)
            {
                // For non-Sets kinds, ToScrollData leaves openSets null, so this can set
                // _openedSets to null. GetListItem replaces a null list.
                _openedSets = currentScroll.openSets;
                _infiniteScroll.RefreshContent(currentScroll);
                if (OnItemsRefilled != null)
                    OnItemsRefilled();
                return;
            }
        }
        _infiniteScroll.RebuildContent();
        if (OnItemsRefilled != null)
            OnItemsRefilled();
    }

    /// <summary>
    /// Passed to each set row as its toggle callback. The checks keep the list free of duplicates,
    /// and the refresh redraws rows with the new expanded state.
    /// </summary>
    private void ChangeSetState(SetDescriptor set, bool isOpened)
    {
        if (isOpened)
        {
            if (!_openedSets.Contains(set))
                _openedSets.Add(set);
        }
        else
        {
            if (_openedSets.Contains(set))
                _openedSets.Remove(set);
        }

        _infiniteScroll.RefreshContent();
    }

    /// <summary>
    /// AnyEquipmentAvailable starts as true, so a view that matches neither branch still shows as
    /// non-empty. The scroll restore goes through the dispatcher instead of a direct call, and
    /// RebindAll updates the bindings in this call.
    /// </summary>
    private void RefillItems()
    {
        AnyEquipmentAvailable = true;

        if (_forgeData.OpenedState == ForgeOpenedState.StandartEquipmentOpened)
        {
            _data = Game.Data.GetAllCraftRecipes()
                .Where(e => InFilter(e.EquipmentDescriptorCroppedId))
                .ToList();

            SortDataForTutorial();
            AnyEquipmentAvailable = _data.Count != 0;
        }

        if (_forgeData.OpenedState == ForgeOpenedState.SetsEquipmentOpened)
        {
            _filteredSets = new List<SetDescriptor>();
            // Tabs map to set sizes: 0 is 2 pieces, 1 is 4, 2 is 5 or 6, and 3 is any size. Any
            // other index leaves an empty list.
            switch (_selectedTabIndex)
            {
                case 0: _filteredSets = _setsData.Where(descriptor => FilterSets(descriptor, 2));
                    break;
                case 1: _filteredSets = _setsData.Where(descriptor => FilterSets(descriptor, 4));
                    break;
                case 2: _filteredSets = _setsData.Where(descriptor => FilterSets(descriptor, 5) || FilterSets(descriptor, 6));
                    break;
                case 3: _filteredSets = _setsData.Where(descriptor => FilterSets(descriptor, -1));
                    break;
            }
            AnyEquipmentAvailable = _filteredSets.Any();
        }
            
        UnityDispatcher.Instance.DispatchLater(RefreshInfiniteScrollPosition);
        RebindAll();
    }

    /// <summary>
    /// During the tutorial, in the weapon view, moves the tutorial recipe to the top of the list.
    /// Its position is found by equipment id.
    /// </summary>
    private void SortDataForTutorial()
    {
        if (Game.TutorialManager.TutorialInProgress && _equipmentKind == EquipmentKind.Weapon)
        {
            var recipe = Game.Data.GetCraftRecipeDescriptor(TutorialSettingsHelper.TutorialCraftItemId);
            int index = _data.FindIndex(descr => descr.EquipmentDescriptorCroppedId == recipe.EquipmentDescriptorCroppedId);
            var firstElement = _data[index];
            _data.RemoveAt(index);
            _data.Insert(0, firstElement);
        }
    }
    #endregion

    #region callbacks
    /// <summary>
    /// Returning false on PC leaves the back action unhandled here. Elsewhere it returns to the
    /// standard view and reports the action as handled.
    /// </summary>
    private bool BackCallback()
    {
        if (Game.IsPCVersion)
            return false;

        _forgeData.OpenedState = ForgeOpenedState.StandartEquipmentOpened;
        RefillItems();
        return true;
    }

    /// <summary>
    /// An item passes only when its tier is above 0 and it is craftable. Its slot must fall in the
    /// current kind, and ItemTierUnlock must be at least its tier. Set members also need
    /// SetTierUnlock at least their tier. Example: tier 2 with ItemTierUnlock 1 fails. Any
    /// exception is logged and treated as a failed check.
    /// </summary>
    private bool InFilter(string equipmentId)
    {
        try
        {
            var descriptor = Game.Data.GetEquipmentItemDescriptor(equipmentId);
            if (descriptor == null) return false;
            if (descriptor.Tier == 0)
                return false;

            if(!string.IsNullOrEmpty(descriptor.CroppedSetId) && Game.State.BoostsBag.GetCurrentValue(BoostKind.SetTierUnlock) < (ulong)descriptor.Tier)
                return false;

            return descriptor.CanCraft && (descriptor.EquipmentSlot).IsInCategory(_equipmentKind) &&
                   Game.State.BoostsBag.GetCurrentValue(BoostKind.ItemTierUnlock) >= (ulong)descriptor.Tier;
        }
        catch
        {
            Debug.LogWarning(string.Format("Can't find {0} in GD", equipmentId));
            return false;
        }
    }
    #endregion

    #region methods
    /// <summary>
    /// A null obj gets a new instance of the prefab for the row type. Standard rows take their size
    /// from the prefab and a recipe from _data.
    /// </summary>
    public GameObject GetListItem(int index, int itemType, GameObject obj)
    {
        if (obj == null)
        {
            if (itemType == (int)CraftRecipeKind.Standard)
                obj = Instantiate(_itemPrefab.gameObject);
            if (itemType == (int)CraftRecipeKind.Sets)
                obj = Instantiate(_setPrefab.gameObject);
        }

        if (itemType == (int)CraftRecipeKind.Standard)
        {
            var rt = obj.GetComponent<RectTransform>();
            // Sets the size from the prefab's size, which makes reused and new rows
            // the same size.
            rt.sizeDelta = _itemPrefab.GetComponent<RectTransform>().sizeDelta;
            var item = obj.GetComponent<Forge_EquipmentItem>();
            item.RecipeDesc = _data[index];
        }

        if (itemType == (int)CraftRecipeKind.Sets)
        {
            // Runs the deferred query again for every row, so the index refers to the list as
            // filtered at this moment.
            var setDesc = _filteredSets.ToList()[index];

            var set = obj.GetComponent<Forge_SetItem>();
            if (_openedSets == null)
                _openedSets = new List<SetDescriptor>();
            set.Init(setDesc, false, _openedSets.Contains(setDesc), ChangeSetState);
        }

        return obj;
    }

    /// <summary>
    /// Counts from the same source that GetListItem reads for the current view. For sets this
    /// enumerates the query again.
    /// </summary>
    public int GetItemCount()
    {
        int hm = 0;

        switch (_forgeData.OpenedState)
        {
            case ForgeOpenedState.StandartEquipmentOpened:
                hm = _data.Count;
                break;
            case ForgeOpenedState.SetsEquipmentOpened:
                hm = _filteredSets.Count();
                break;
        }

        return hm;
    }

    /// <summary>
    /// The type depends only on the view, so every row in a list is the same type.
    /// </summary>
    public int GetItemType(int index)
    {
        return _forgeData.OpenedState == ForgeOpenedState.SetsEquipmentOpened
            ? (int)CraftRecipeKind.Sets
            : (int)CraftRecipeKind.Standard;
    }

    public void OpenSetResearch()
    {
        Game.UI.GetTab<GeneralInfoTab>(WindowId.GeneralInformation).Open(ForgeResearchId);
    }
    #endregion
}

/// <summary>
/// Scroll position extended with the set rows that were expanded when it was saved.
/// </summary>
public class ScrollData : InfiniteScroll.ScrollPosition
{
    public List<SetDescriptor> openSets;
}

internal static class ScrollDataEx
{
    /// <summary>
    /// Copies only the index and offset; openSets stays null until the caller sets it.
    /// </summary>
    public static ScrollData ToScrollData(this InfiniteScroll.ScrollPosition self)
    {
        return new ScrollData { scrolToIndex = self.scrolToIndex, contentOffset = self.contentOffset };
    }
}
