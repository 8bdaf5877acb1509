/*
 * Lists every bonus the local hero currently has, grouped under up to three localized category
 * headers: talents, equipped items and equipped sets. Rows are spawned from two bindable widget
 * prefabs into the items container, which is cleared first. HasBonuses is set from whether any
 * source is non-empty and then bound.
 */
using System.Collections.Generic;
using System.Linq;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts.Components.GUI.Tabs;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using Binding;

public class Hero_BonusesTab : AnItemsTab
{
    [SerializeField] private GenericBindableWidget _categoryPrefab;
    [SerializeField] private GenericBindableWidget _item2Prefab;
    /// <summary>
    /// True when any of the three sources has entries; set at the end of each activation before
    /// rebinding.
    /// </summary>
    [Bindable] private bool HasBonuses { get; set; }

    public void Open()
    {
        OpenWindow(null);
    }

    protected override void ActivateCore(object data)
    {
        ClearContainer(_itemsContainer);

        // This Where query is deferred, so GetAllHeroTalents is re-queried at each Any and at the
        // foreach below.
        var talents = Game.State.HeroSkills.GetAllHeroTalents().Where(talent => talent.Level > 0);
        
        // Each talent descriptor must have at least one boost. Boosts[0].Value times level is
        // divided by 1000, e.g. value 5 at level 3 gives 0.015, so any nonzero product shows the
        // category.
        if (talents.Any(item => ((ulong)((long)Game.Data.GetDescriptorForTalent(item.TalentId).Boosts[0].Value * item.Level) / 1000f) > 0))
        {
            AddCategory("BonusesFromTalents");
            
            // Once the header is shown, every talent with level above zero gets a row, including
            // any whose product is zero.
            foreach (HeroTalentWithLevel talent in talents)
            {
                
                BelneVo.Flibustiers.Common.Api.HeroTalentDescriptor talentDescriptor = Game.Data.GetDescriptorForTalent(talent.TalentId);

                string title = I2.Loc.ScriptLocalization.Get(talent.TalentId + "_Name");

                AddLocalizedItemValue(title, GetSimpleBoostValue(talentDescriptor, talent.Level));
            }
        }

       
        var equipment = Game.State.Inventory.GetEquippedItems();
        if (equipment.Any())
        {
            AddCategory("EquipmentBonuses");
            var boosts = new List<SimpleBoostValue>();
            foreach (EquipmentItem item in equipment)
            {
                boosts.AddRange(item.GetAllProvidedBoosts(Game.Data).Boosts);
            }

            // Boosts of the same kind from different items are merged, so items giving 10 and 15
            // of one kind produce a single row of 25.
            FillBoosts(boosts.GroupBy(boost => boost.Kind).Select(group => new SimpleBoostValue()
                { Kind = group.Key, Value = (ulong)group.Sum(g => (int)g.Value) }));             
        }
        
        var sets = Game.State.Inventory.GetEquippedSets();
        if (sets.Any())
        {
            AddCategory("BonusesFromSets");
            foreach (SetDescriptor s in sets)
            {
                var setTitle = string.Format(I2.Loc.ScriptLocalization.Get("SetStat_Bonus"), I2.Loc.ScriptLocalization.Get(s.CroppedId + "_Name"));
                // The set title is wrapped in a rich-text color tag so it stands out from the
                // boost rows beneath it.
                setTitle = string.Format("<color=#F1E2B4FF>{0}</color>", setTitle);
                AddLocalizedItemValue(setTitle, string.Empty);
                
                // Only the boosts of the set's first level entry are listed.
                FillBoosts(s.Levels[0].ProvidedBoosts);
            }
        }
        
        
        // Talents with level above zero count here even when their category header was not shown.
        HasBonuses = talents.Any() || equipment.Any() || sets.Any();
        
        MakeBindReadyAndRebindAll();
    }

    private void FillBoosts(IEnumerable<SimpleBoostValue> boosts)
    {
        foreach (SimpleBoostValue item in boosts)
        {
            AddLocalizedItemValue(item.GetLocalizedName(), item.GetSignStringValue());
        }
    }

    private void AddCategory(string title)
    {
        GenericBindableWidget addedWidget = SpawnWidget(_itemsContainer, _categoryPrefab, true);
        addedWidget.SetValue(nameof(GenericBindableWidget.Title), I2.Loc.ScriptLocalization.Get(title));
        
        addedWidget.MakeBindReadyAndRebindAll();
    }

    /// <summary>
    /// The title is used as given, so callers localize it first; valueIsNegative is bound alongside
    /// Title and Value.
    /// </summary>
    private void AddLocalizedItemValue(string title, string value, bool valueIsNegative = false)
    {
        GenericBindableWidget addedWidget = SpawnWidget(_itemsContainer, _item2Prefab, true);
        
        addedWidget.SetValue(nameof(GenericBindableWidget.Title), title);
        addedWidget.SetValue(nameof(GenericBindableWidget.Value), value);
        addedWidget.SetValue(nameof(GenericBindableWidget.ValueIsNegative), valueIsNegative);
        addedWidget.MakeBindReadyAndRebindAll();

    }

    /// <summary>
    /// Uses only the first boost, scaled by level, e.g. value 20 at level 3 becomes 60, formatted
    /// with GetStringValue instead of the signed form FillBoosts uses.
    /// </summary>
    private string GetSimpleBoostValue(BelneVo.Flibustiers.Common.Api.HeroTalentDescriptor descr, int level)
    {
        return new SimpleBoostValue
        {
            Kind = descr.Boosts[0].Kind,
            Value = descr.Boosts[0].Value * (ulong)level,
        }.GetStringValue();
    }
}
