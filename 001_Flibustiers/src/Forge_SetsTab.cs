/*
 * Lists equipment sets in the forge and filters them by the selected sub-tab and by the player's
 * unlocked set tier. AvailableToShow admits the tab only for ForgeData in the sets-opened state
 * and keeps that object, which ShowEquipmentCategories later switches back to standard equipment.
 * ActivateCore loads all sets, shows them and installs that switch as the back callback, and
 * DeactivateCore removes it. Changing SelectedTabIndex rebuilds the list at once.
 */
using Binding;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using BelneVo.Flibustiers.Common.Api;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Forge_SetsTab : AnItemsTab
{
    [SerializeField] private Forge_SetItem _itemPrefab;

    private Forge_EquipmentTab.ForgeData _forgeData;
    private List<SetDescriptor> _setsData;

    private int _selectedTabIndex;
    private string _forgeResearchId;

    /// <summary>
    /// Computed once and cached: the first research whose level 0 grants a SetTierUnlock boost.
    /// First throws if no research grants one.
    /// </summary>
    string ForgeResearchId
    {
        get
        {
            if (string.IsNullOrEmpty(_forgeResearchId))
            {
                _forgeResearchId = Game.Data.GetAllResearches()
                    .First(r => r.Levels[0].Boosts.Any(b => b.Kind == BoostKind.SetTierUnlock)).ResearchId;
            }

            return _forgeResearchId;
        }
    }
    
    [Bindable]
    private bool AnySetAvailable { get; set; }

    [Bindable]
    public int SelectedTabIndex
    {
        get => _selectedTabIndex;
        // The setter calls ShowSets immediately, which needs _setsData already loaded by
        // ActivateCore.
        set
        {
            _selectedTabIndex = value;
            ShowSets();
        }
    }

    protected override void ActivateCore(object data)
    {
        _setsData = Game.Data.GetAllEquipmentSets();
        ShowSets();
        Game.UI.Manager.SetBackCallback(ShowEquipmentCategories);
    }

    protected override void DeactivateCore()
    {
        Game.UI.Manager.SetBackCallback(null);
    }

    public override bool AvailableToShow(object data)
    {
        _forgeData = data as Forge_EquipmentTab.ForgeData;

        if (_forgeData == null)
            return false;

        return _forgeData.OpenedState == Forge_EquipmentTab.ForgeOpenedState.SetsEquipmentOpened;
    }

    bool ShowEquipmentCategories()
    {
        // Mutates the shared ForgeData so the equipment tab becomes the one available when tabs
        // are refreshed.
        _forgeData.OpenedState = Forge_EquipmentTab.ForgeOpenedState.StandartEquipmentOpened;
        RefreshTabs(ParentWindow.GetTab(typeof(Forge_EquipmentTab)));
        return true;
    }

    void ShowSets()
    {
        // Starts empty, so an index outside 0 to 3 shows no sets and clears AnySetAvailable.
        IEnumerable<SetDescriptor> descriptors = new List<SetDescriptor>();
        switch (_selectedTabIndex)
        {
            // Sub-tabs by set size: 0 gives two-piece sets, 1 four-piece, 2 five- or six-piece, 3
            // any size.
            case 0:
                descriptors = _setsData.Where(descriptor => FilterSets(descriptor, 2));
                break;
            case 1:
                descriptors = _setsData.Where(descriptor => FilterSets(descriptor, 4));

                break;
            case 2:

                descriptors = _setsData.Where(descriptor =>
                    FilterSets(descriptor, 5) || 
                    FilterSets(descriptor, 6));
                break;
            case 3:
                descriptors = _setsData.Where(descriptor => FilterSets(descriptor, -1));
                break;
        }

        // The query is lazy, so Any and RefillItems each run the filter over the sets.
        AnySetAvailable = descriptors.Any();
        RefillItems(_itemPrefab, descriptors, (widget, descriptor) => { widget.Init(descriptor); });
        ResetScrollPosition(true);
        MakeBindReadyAndRebindAll();
    }

    /// <summary>
    /// equipmentCount -1 matches any size. A set shows only when its tier is not above the player's
    /// SetTierUnlock value.
    /// </summary>
    private static bool FilterSets(SetDescriptor descriptor, int equipmentCount)
    {
        // The piece count comes from a fresh descriptor lookup by cropped id, while the tier comes
        // from the passed descriptor.
        var setDescriptor = Game.Data.GetEquipmentSetDescriptor(descriptor.CroppedId);
        // With an unlock value of 3, a tier-3 set passes and a tier-4 set is hidden.
        return (equipmentCount == -1 ||
                equipmentCount == setDescriptor.EquipmentComponentsCroppedIds.Count) &&
               !(Game.State.BoostsBag.GetCurrentValue(BoostKind.SetTierUnlock) < (ulong)descriptor.Tier);
    }

    public void OpenSetResearch()
    {
        Game.UI.GetTab<GeneralInfoTab>(WindowId.GeneralInformation).Open(ForgeResearchId);
    }
}
