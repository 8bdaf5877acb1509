/*
 * Drives the forge's materials tab, where four copies of a material at one rarity are combined
 * into one copy at the next rarity. On activation it subscribes to inventory changes and rebuilds
 * the distinct material list, along with a per-rarity count table for each entry. It then re-reads
 * the current selection from the inventory and picks a top material when none is held. Bindable
 * properties and methods expose the selection, slot icons and combine state to the view, and each
 * change to selection, sorting or inventory ends in a rebind. Craft sends the combine request over
 * the game's RPC, and the inventory callback then refreshes the tab.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Binding;
using DG.Tweening;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.System.Core.Extensions;
using I2.Loc;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.Utils;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Utils;
using Flibustiers.Client.Assets.System.Core.Extensions;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Audio;
using Flibustiers.Client.System.Scripts;
using Flibustiers.Client.System.Scripts.Analytics;
using UnityEngine.UI.Extensions;
using ItemKind = BelneVo.Flibustiers.Common.Api.ItemKind;
using ItemRarityKind = BelneVo.Flibustiers.Common.Api.ItemRarityKind;
using UnityTools.Threading;

public class Forge_MaterialsTab : ATab
{
    [SerializeField] private GenericItemListWidget _itemPrefab;
    [SerializeField] private AudioItemProp   _selectMaterialSfx;
    [SerializeField] private ParticleSystem  _onChangeEffect;
    /// <summary>
    /// Slot visuals animated by ActivateTweens; each object's position in the array is compared
    /// with the selected count, and the last entry is always treated as filled.
    /// </summary>
    [SerializeField] private GameObject[]    _tweenScaleObjects;
    [SerializeField] private Image[]         _tweenAlphaObjects;
    [SerializeField] private AnimationCurve  _tweenCurve;
    [SerializeField] private Transform       _materialsViewport;

    public Transform MaterialsViewport => _materialsViewport;
    protected InventoryItem _selectedItem = null;
    private List<InventoryItem> _materials;
    private List<GenericItemListWidget> _widgetList;
    /// <summary>
    /// Per-material counts at each rarity, rebuilt by RefillMaterials and read by the sorting
    /// helpers; the array inside is indexed by rarity position.
    /// </summary>
    private Dictionary<InventoryItem, RarityCountData> _materialDictionary;
    /// <summary>
    /// Rarity the list is sorted by; 0 makes SortMaterials derive one from the top material, and
    /// values above Legendary switch to a name sort.
    /// </summary>
    private int    _rarityFilter;
    /// <summary>
    /// Largest single-rarity count of the top material, recorded whenever a rarity is derived from
    /// it.
    /// </summary>
    private ulong  _countFilter;
    private bool   _reverseFilter;
    public  override void Open()
    {
        // Opens the window at the city cell that holds the forge.
        CityCellId cellId = Game.State.City.GetCellId(BuildingType.Forge);
        OpenWindow(cellId);
    }
    protected override void ActivateCore(object data)
    {
        _widgetList = new List<GenericItemListWidget>();
        
        // Registered against Lifetime; RebindOnInventoryChanged decides which changes actually
        // refresh the tab.
        Game.State.Inventory.OnListenInventoryChanged(Lifetime, RebindOnInventoryChanged);
        if (HistoryMovingForward)
        {
            _materials = new List<InventoryItem>();
        }
        // Order matters: the count table must exist before any sorting or selection, and
        // SimpleSortMats afterwards replaces the filter order with a plain count order, which
        // SelectTopMaterial reads.
        RefillMaterials();
        UpdateItems();
        SimpleSortMats();
        if (_selectedItem == null)
        {
            SelectTopMaterial();
        }
        MakeBindReadyAndRebindAll();
    }

    protected override void OnClose()
    {
        // Resetting to 0 makes the next sort derive its rarity again.
        _rarityFilter = 0;
        _selectedItem = null;
    }

    #region Bind Properties

    [Bindable]
    public Collection Materials => new Collection(_materials, null);

    /// <summary>
    /// A count above 3 means at least four copies, the amount one combine uses.
    /// </summary>
    [Bindable]
    private bool   IsCombineButtonInteractable =>
        _selectedItem != null && _selectedItem.Rarity < BelneVo.Flibustiers.Common.Api.ItemRarityKind.Legendary &&
        _selectedItem.Count > 3;

    /// <summary>
    /// A slot index is filled when the count exceeds it: with 2 copies, slots 0 and 1 show the icon
    /// and slots 2 and 3 get null. The (ulong)(long) cast turns a negative index into a huge value,
    /// so such a slot is never filled.
    /// </summary>
    [Bindable]
    private AsyncSprite MaterialIcon(int index)
        => _selectedItem != null && _selectedItem.Count > (ulong)(long)index ? IconPreloader.LoadIcon(_selectedItem) : null;

    [Bindable(ReturnType = typeof(ItemRarityKind))]
    private Enum MaterialRarity(int index)
        => _selectedItem != null && _selectedItem.Count > (ulong)(long)index ? _selectedItem.Rarity : BelneVo.Flibustiers.Common.Api.ItemRarityKind.Common;
    [Bindable(ReturnType = typeof(ItemRarityKind))]
    private Enum MaterialInRarity => _selectedItem != null ? _selectedItem.Rarity : BelneVo.Flibustiers.Common.Api.ItemRarityKind.Common;
    [Bindable]
    private string Material1Text => $"x4 {_selectedItem.GetLocalizedName()}\n({_selectedItem.Rarity.GetLocalizedNameColored()})";
    
    [Bindable]
    private AsyncSprite ResultMaterialIcon => _selectedItem != null ? IconPreloader.LoadIcon(_selectedItem) : null;
    
    [Bindable]
    protected bool      HaveMaterial(int index) => _selectedItem != null && _selectedItem.Count > (ulong)(long)index;
    
    [Bindable]
    private bool ResultMaterialLocked => _selectedItem != null && _selectedItem.Rarity == BelneVo.Flibustiers.Common.Api.ItemRarityKind.Legendary;
    
    /// <summary>
    /// Shows the rarity whose value is the selected item's Number plus one; a Legendary selection
    /// and no selection both fall back to Common.
    /// </summary>
    [Bindable(ReturnType = typeof(ItemRarityKind))]
    private Enum ResultMaterialRarity =>
        _selectedItem != null && _selectedItem.Rarity != BelneVo.Flibustiers.Common.Api.ItemRarityKind.Legendary
            ? (ItemRarityKind) (int) (_selectedItem.Number + 1)
            : BelneVo.Flibustiers.Common.Api.ItemRarityKind.Common;
    [Bindable]
    private string ResultMaterialText => $"x1 {_selectedItem.GetLocalizedName()}\n({((ItemRarityKind) (int) (_selectedItem.Number + 1)).GetLocalizedNameColored()})";

    
    [Bindable]
    private bool HaveMaterials => _materials != null && _materials.Count > 0;
    
    /// <summary>
    /// 0 means no selection, 1 fewer than four copies, 2 Legendary and 3 ready. Legendary is tested
    /// before the count, so a Legendary item with 2 copies yields 2, not 1.
    /// </summary>
    [Bindable]
    private int CombineState
    {
        get
        {
            if (_selectedItem == null) return 0;
            if (_selectedItem.Rarity == BelneVo.Flibustiers.Common.Api.ItemRarityKind.Legendary) return 2;
            if (_selectedItem.Count < 4)                     return 1;
            return 3;
        }
    }
    
    
    [Bindable]
    private int RarityFilter => _rarityFilter;
    [Bindable]
    private bool IsRarityChoosen(int rarity) => _rarityFilter == rarity;
    
    [Bindable]
    private bool ReverseFilter => _reverseFilter;
    #endregion
    
    /// <summary>
    /// Animates the slots the selected count fills plus the last slot, and resets the rest. With 2
    /// copies and five objects, indices 0, 1 and 4 scale from 0.75 to 1 over 0.7 seconds while 2
    /// and 3 snap to full scale. Images follow the same rule with a 0.5 second fade-in, and
    /// unfilled ones are made transparent. IndexOf returns the first match, so a repeated object
    /// uses its first position.
    /// </summary>
    private void ActivateTweens()
    {
        if (_selectedItem == null)
        {
            StopAllTweens();
            return;
        }
        List<GameObject> scalable =_tweenScaleObjects.ToList();
        List<Image>      alphable = _tweenAlphaObjects.ToList();
        foreach (GameObject tweenScaleObject in scalable)
        {
            if (_selectedItem.Count > (ulong)(long)scalable.IndexOf(tweenScaleObject) ||
                scalable.IndexOf(tweenScaleObject) == scalable.Count - 1)
            {
                TweenScale.Begin(tweenScaleObject, 0.7f, Vector3.one * 0.75f, Vector3.one, 0f, _tweenCurve).SetAutoDestroy(true);
            }
            else
            {
                TweenScale.Stop(tweenScaleObject);
                tweenScaleObject.transform.localScale = Vector3.one;
            }
        }
        
        foreach (Image tweenAlphaObject in alphable)
        {
            if (_selectedItem.Count > (ulong)(long)alphable.IndexOf(tweenAlphaObject) ||
                alphable.IndexOf(tweenAlphaObject) == alphable.Count - 1)
            {
                TweenAlpha.Begin(tweenAlphaObject.gameObject,  0.5f, 0f, 1f, false).SetAutoDestroy(true);
            }
            else
            {
                TweenAlpha.Stop(tweenAlphaObject.gameObject);
                tweenAlphaObject.color = Color.white.WithAlpha(0f);
            }
        }
    }
    
    /// <summary>
    /// Unlike ActivateTweens, this leaves every image fully opaque at alpha 1 rather than hiding
    /// unfilled slots.
    /// </summary>
    private void StopAllTweens()
    {
        List<GameObject> scalable =_tweenScaleObjects.ToList();
        List<Image>      alphable = _tweenAlphaObjects.ToList();
        scalable.ForEach(go =>
        {
            TweenScale.Stop(go);
            go.transform.localScale = Vector3.one;
        });
        alphable.ForEach(go =>
        {
            TweenAlpha.Stop(go.gameObject);
            go.color = Color.white.WithAlpha(1f);
        });
    }
    
    #region BindMethods

    /// <summary>
    /// Tweens are dispatched to run later rather than immediately, and RebindAll refreshes every
    /// bound value derived from the selection.
    /// </summary>
    public virtual void SelectMaterial(InventoryItem item)
    {
        _selectedItem = item;
        _selectMaterialSfx.Play(this);
        if (_selectedItem != null ) UnityDispatcher.Instance.DispatchLater(ActivateTweens);
        else StopAllTweens();
        RebindAll();
    }

    /// <summary>
    /// The four-copy condition is checked again before logging analytics, which records the item,
    /// its rarity and the forge's effective level. With nothing selected or fewer than four copies,
    /// only the popup opens.
    /// </summary>
    public void Craft()
    {
        if (_selectedItem != null && _selectedItem.Count >= 4)
        {
            Game.Rpc.CombineMaterials(new MaterialId(){Id = _selectedItem.Itemid});
            _onChangeEffect.Play();
        }
        else Game.UI.OpenPopup(PopupId.NotEnoughMaterialsPopup, null);
        if (_selectedItem != null && _selectedItem.Count >= 4)
            AnalyticsContext.LogCombineMaterialsEvent(_selectedItem.CroppedId, _selectedItem.Rarity, Game.State.City.GetEffectiveLevelOfBuilding(BuildingType.Forge));
    }

    /// <summary>
    /// Registers the forge's not-enough-materials offer before opening the item store on its
    /// materials chest.
    /// </summary>
    public void OpenMaterialsStore()
    {
        Game.State.BankOffersManager.RegisterTriggeredOffer(TriggeredOfferType.NoMaterialsEnoughForgeWorkshop);
        Game.UI.GetTab<HeroStoreInventoryTab>(WindowId.ItemsStore, 0).OpenOnMaterialsChest();
    }
    
    /// <summary>
    /// int.MinValue means nothing is selected, and -1 means the selection has no entry in the list;
    /// matching is by CroppedId.
    /// </summary>
    private int GetSelectedItemIndex()
    {
        return _selectedItem == null ? int.MinValue : _materials.FindIndex(item => item.CroppedId == _selectedItem.CroppedId);
    }

    
    /// <summary>
    /// Replaces the held selection with the inventory's current entry for the same Itemid so its
    /// count is current; an entry with zero copies clears the selection and stops the tweens.
    /// </summary>
    private void UpdateItems()
    {
        if (_selectedItem == null)
        {
            StopAllTweens();
            return;
        }

        _selectedItem = Game.State.Inventory.GetEx(_selectedItem.Itemid);
        if (_selectedItem != null && _selectedItem.Count == 0)
        {
            _selectedItem = null;
            StopAllTweens();
        }
    }

    
    /// <summary>
    /// Distinct merges entries sharing an Itemid. For each remaining entry, the count of every
    /// rarity variant of its id is queried, so one list entry stands for the material at all
    /// rarities. The method ends by sorting with the current filter.
    /// </summary>
    private void RefillMaterials()
    {
        _materials = Game.State.Inventory.GetMaterials().Distinct(new InventoryItemComparer()).ToList();
        _materialDictionary = new Dictionary<InventoryItem, RarityCountData>();
        foreach (InventoryItem material in _materials)
        {
            RarityCountData rarityData = new RarityCountData(0);
            foreach (ItemRarityKind rarity in Enum.GetValues(typeof(ItemRarityKind)).Cast<ItemRarityKind>())
            {
                rarityData.Add(rarity, (uint)Game.State.Inventory.Get(new ItemId(material.Itemid).GetWithRarity(rarity).Str));
            }
            _materialDictionary.Add(material, rarityData);
        }

        SortMaterials(_rarityFilter);
    }

    
    /// <summary>
    /// With rarity 0, the list is first ordered by fuse weight, and the rarity becomes the first
    /// index holding the top material's largest count: counts 3, 8, 8 give index 1.
    /// </summary>
    public void SortMaterials(int rarity, bool withReverse = false)
    {
        if (rarity == 0 && _materials.Count > 0)
        {
            _materials = _materials.OrderByDescending(g => GetMaterialFuseWeight(g)).ToList();
            _materialDictionary.TryGetValue(_materials.First(), out RarityCountData rarityCountData);
            _countFilter = rarityCountData._rarityCounts.Max();
            rarity = rarityCountData._rarityCounts.ToList().IndexOf((uint)_countFilter);
        }
        // Rarities beyond Legendary sort by name, descending. Otherwise the keys are count at that
        // rarity, then fuse weight, then total count, all descending, then name ascending.
        if(rarity > (int)ItemRarityKind.Legendary) _materials = _materials.OrderByDescending(InventoryItemEx.GetLocalizedName).ToList();
        else _materials = _materials.OrderByDescending(g => RarityCountComparer(g, rarity))
            .ThenByDescending(g => GetMaterialFuseWeight(g))
            .ThenByDescending(g => SumComparer(g))
            .ThenBy(InventoryItemEx.GetLocalizedName)
            .ToList();
        
        // Reversal toggles only when the same rarity is requested again, compared before
        // _rarityFilter is updated below. Calls without withReverse keep the current flag, so
        // refills preserve a reversed view.
        if (withReverse)
        {
            if(_rarityFilter == rarity) _reverseFilter = !_reverseFilter;
            else _reverseFilter = false;
        }
        if (_reverseFilter)
        {
            _materials.Reverse();
        }
        _rarityFilter = rarity;
    }

    
    /// <summary>
    /// Widget callback for the materials list: new widgets are initialised and wired to select the
    /// item they were created for, while reused ones only refresh their count. The widget matching
    /// the selected Itemid is marked as recommended.
    /// </summary>
    public void SetupItem(GameObject widget, object item, bool isNew)
    {
        GenericItemWidget genwidget = widget.GetComponent<GenericItemWidget>();
        InventoryItem inventoryItem = (InventoryItem) item;
        if (isNew)
        {
            genwidget.Init(inventoryItem, false, false);
            genwidget.Click += () => SelectMaterial(inventoryItem);
        }
        else
        {
            genwidget.SetCount(inventoryItem.Count);
        }
        genwidget.SetRecommended(_selectedItem.Itemid == inventoryItem.Itemid);
    }
    
    
    public void SortByRarity(int rarity)
    {
        SortMaterials(rarity, true);
        RebindAll();
    }

    /// <summary>
    /// State 3, ready to combine, shows nothing.
    /// </summary>
    public void ShowWarningPopup()
    {
        switch (CombineState)
        {
            case 0: 
                Game.UI.Manager.ShowError(ScriptLocalization.CombineMaterials_Hint);
            break;
            case 1: 
                Game.UI.Manager.OpenPopup(PopupId.OkDialogPopUp, 
                    new OkContent.Data() 
                    {
                        Title = ScriptLocalization.NotEnoughMaterialsTitle, 
                        AcceptEvent = OpenMaterialsStore,
                        OkText = ScriptLocalization.GetMore,
                        Content = ScriptLocalization.NotEnoughtMaterials_Hint,
                        DisabelCloseBtn = false
                    });
                break;
            case 2:
                Game.UI.Manager.ShowError(ScriptLocalization.CannotFuseLegendaryMaterials);
                break;
        }
    }

    #endregion

    #region SortingMethods

    /// <summary>
    /// True when any rarity other than the last has at least four copies; the last index is
    /// excluded from the check.
    /// </summary>
    private bool CanFuseComparer(InventoryItem item)
    {
        _materialDictionary.TryGetValue(item, out RarityCountData rarityCountData);
        for (int i = 0; i < rarityCountData._rarityCounts.Length - 1; i++)            
        {
            if (rarityCountData._rarityCounts[i] / 4 >= 1)
            {
                return true;
            }
        }

        return false;
    }
    /// <summary>
    /// Sums ((Legendary + 1 − index) × count) / 4 in integer arithmetic over each rarity except the
    /// last that has at least four copies, so lower indices weigh more and counts below four add
    /// nothing. For 9 copies at index 0 the term is ((Legendary + 1) × 9) / 4, while 3 copies at
    /// any index contribute 0.
    /// </summary>
    private int GetMaterialFuseWeight(InventoryItem item)
    {
        _materialDictionary.TryGetValue(item, out RarityCountData rarityCountData);
        int matSum = 0;
        for (int i = 0; i < rarityCountData._rarityCounts.Length - 1; i++)
        {
            if (rarityCountData._rarityCounts[i] / 4 >= 1)
            {
                matSum += ((((int)ItemRarityKind.Legendary) + 1 - i) * ((int)rarityCountData._rarityCounts[i])/4);
            }
        }

        return matSum;
    }
    
    /// <summary>
    /// Total copies over all rarities, used as the third sort key.
    /// </summary>
    private int SumComparer(InventoryItem item)
    {
        _materialDictionary.TryGetValue(item, out RarityCountData rarityCountData);
        List<int> rarityIntList = new List<int>();
        rarityCountData._rarityCounts.ForEach(rarityCount => rarityIntList.Add((int) rarityCount));
        return rarityIntList.Sum();
    }
    
    /// <summary>
    /// Indices outside the number of ItemRarityKind values score 0 instead of indexing the array.
    /// </summary>
    private uint RarityCountComparer(InventoryItem item, int rarity)
    {
        if(rarity < 0 || rarity >= Enum.GetValues(typeof(ItemRarityKind)).Length) return 0;
        _materialDictionary.TryGetValue(item, out RarityCountData rarityCountData);
        return rarityCountData._rarityCounts[rarity];
    }

    #endregion

    #region Additional methods
    
    /// <summary>
    /// Any resource in the change skips the refresh. Without resources, it refreshes only when a
    /// Material item is present.
    /// </summary>
    private void RebindOnInventoryChanged(InventoryItems list)
    {
        if (list.Items.Any(InventoryItemEx.IsResource)) return;
        
        bool isReadyForRefresh = false;
        foreach (var inventoryItem in list.Items)
        {
            if (inventoryItem.Kind != ItemKind.Material) continue;
            isReadyForRefresh = true;
            break;
        }

        if (!isReadyForRefresh) return;
        
        // Any material change registers the store offer again; then the count table is rebuilt and
        // the selection re-read.
        Game.State.BankOffersManager.RegisterTriggeredOffer(TriggeredOfferType.NoMaterialsEnoughForgeWorkshop);
        
        RefillMaterials();
        UpdateItems();
        StopAllTweens();
        // A selection that still has four or more copies is kept; otherwise the list falls back to
        // the count order and the top material is selected.
        if (_selectedItem == null || _selectedItem.Count < 4)
        {
            SimpleSortMats();
            SelectTopMaterial();
        }
        RebindAll();
    }

    /// <summary>
    /// Selects the top item after the simple sort, at the rarity where that item holds the most;
    /// with no material nothing is selected.
    /// </summary>
    private void SelectTopMaterial()
    {
        // The selection is a new InventoryItem built from the top entry's id at the chosen rarity,
        // with that rarity's count: counts 2, 6, 1 select the index-1 variant with 6 copies. This
        // also sets _rarityFilter for later sorts.
        if (_materials.Count > 0 && _materialDictionary.TryGetValue(_materials.First(), out RarityCountData rarityCountData))
        {
            _countFilter = rarityCountData._rarityCounts.Max();
            _rarityFilter = rarityCountData._rarityCounts.ToList().IndexOf((uint)_countFilter);
            InventoryItem item = new InventoryItem(new ItemId(_materials.First().Itemid).GetWithRarity((BelneVo.Flibustiers.Common.Api.ItemRarityKind)_rarityFilter).Str, _countFilter);
            SelectMaterial(item);
        }
    }
    
    /// <summary>
    /// Reloads materials separately from the count table and orders them by count descending, with
    /// ties broken by rarity ascending; the result is stored in _materials and also returned.
    /// </summary>
    private List<InventoryItem> SimpleSortMats()
    {
        _materials = Game.State.Inventory.GetMaterials().Distinct(new InventoryItemComparer()).ToList();
        _materials = _materials
            .OrderBy(m => -1f * m.Count)
            .ThenBy(m => m.Rarity)
            .ToList();
        return _materials;
    }
    
    #endregion
}

/// <summary>
/// Equality is by Itemid while the hash uses CroppedId, so Distinct merges two entries only when
/// their hashes and their Itemids both match.
/// </summary>
public class InventoryItemComparer: IEqualityComparer<InventoryItem>
{
    public bool Equals(InventoryItem x, InventoryItem y)
    {
        return x.Itemid == y.Itemid;
    }
    public int GetHashCode(InventoryItem obj)
    {
        return obj.CroppedId.GetHashCode();
    }
}
